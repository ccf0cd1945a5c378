// The Unity editor's part: loads scene 0, then plays one frame for each line typed, holding the keys that it names.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

// The hook must be set first: LoadScene only records the index, and the first Engine.Frame builds
// the scene.
Engine.buildScene = Level.Build;
SceneManager.LoadScene(0);
for (string line; (line = Console.ReadLine()) != null;)
{
    // Each word is matched to a key name, lowercased with Arrow removed, so "left space" holds
    // LeftArrow and Space. Other words are ignored, and an empty line plays a frame with no keys.
    Engine.Frame(Enum.GetValues<KeyCode>().Where(k => line.Split(' ').Contains(k.ToString().Replace("Arrow", "").ToLower())).ToArray());
    var text = $"frame {Time.frameCount} scene {SceneManager.GetActiveScene().buildIndex} camera {Camera.main.transform.eulerAngles.z:F0}";
    var player = Object.FindObjectsOfType<PlayerController>().FirstOrDefault();
    var animator = Object.FindObjectsOfType<Animator>().FirstOrDefault();
    if (player != null)
    {
        text += $" {(player.isRabbit ? "rabbit" : "duck")} at {player.transform.position} velocity {(Vector3)player.GetComponent<Rigidbody2D>().velocity} animation {animator.state} scale {animator.transform.localScale}";
    }
    Console.WriteLine(text + " timer " + Object.FindObjectsOfType<Text>().FirstOrDefault()?.text);
    if (Time.frameCount == 1)
    {
        // Prints the player's gizmo boxes once, after the first frame.
        player?.gameObject.SendMessage("OnDrawGizmosSelected");
    }
}
