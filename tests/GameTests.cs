// What the game does, played through the example's Level and the stand-in's frame loop.
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static UnityEngine.KeyCode;
using Object = UnityEngine.Object;

public class GameTests
{
    /// <summary>
    /// xUnit builds a new instance per test, so this runs before each one. It destroys every object
    /// an earlier test left, kept ones too, then loads scene 0 and plays a frame so Level.Build
    /// runs.
    /// </summary>
    public GameTests()
    {
        Object.FindObjectsOfType<Transform>().ToList().ForEach(t => Object.Destroy(t.gameObject));
        Engine.buildScene = Level.Build;
        SceneManager.LoadScene(0);
        Engine.Frame();
    }

    /// <summary>
    /// Single throws unless exactly one exists, so these also catch a duplicate left after a
    /// reload.
    /// </summary>
    static PlayerController Player => Object.FindObjectsOfType<PlayerController>().Single();
    static Vector3 Position => Player.transform.position;
    static Animator Animator => Object.FindObjectsOfType<Animator>().Single();
    static float Angle => Camera.main.transform.eulerAngles.z;
    static (int, string) SceneAndTimer => (SceneManager.GetActiveScene().buildIndex, Object.FindObjectsOfType<Text>().Single().text);

    /// <summary>
    /// Keys held over several frames count as pressed only on the first, since Engine.Frame marks
    /// as down just the keys not held before.
    /// </summary>
    static void Play(int frames, params KeyCode[] keys)
    {
        for (int i = 0; i < frames; i++)
        {
            Engine.Frame(keys);
        }
    }

    static void TurnAndLandOnTheWall()
    {
        Play(1, R);
        Play(110);
    }

    [Fact]
    public void RabbitRunsFacingItsWay()
    {
        Play(10, RightArrow);
        // Going from x 1 to 1.9 in 10 frames is 0.09 per frame.
        Assert.Equal(1.9f, Position.x, 3);
        Play(1, LeftArrow);
        Assert.Equal(("Rabbit Running", new Vector3(-1, 1, 1)), (Animator.state, Animator.transform.localScale));
    }

    [Fact]
    public void RabbitJumpsFromTheGroundOnly()
    {
        Play(1, Space);
        Play(5);
        // The second Space comes while the player is in the air, and the velocity and height
        // checks expect it to change nothing.
        Play(1, Space);
        Assert.InRange(Player.GetComponent<Rigidbody2D>().velocity.y, 1.5f, 2);
        Assert.InRange(Position.y, -2.8f, -2.7f);
        Assert.Equal("Rabbit Jumping", Animator.state);
    }

    [Fact]
    public void RTurnsIntoADuckAndBackAndIsIgnoredWhileTurning()
    {
        Play(1, R);
        Play(24, RightArrow);
        // After 25 frames the camera is midway through the turn, and the arrow key has not moved
        // the player from x 1.
        Assert.InRange(Angle, -60, -30);
        Assert.Equal(1, Position.x);
        Play(1, R);
        Play(30);
        Assert.Equal((false, -90, new Vector2(-9.81f, 0)), (Player.isRabbit, Angle, Physics2D.gravity));
        Play(1, R);
        Play(55);
        Assert.Equal((true, 0, new Vector2(0, -9.81f)), (Player.isRabbit, Angle, Physics2D.gravity));
    }

    [Fact]
    public void DuckWalksAlongTheWallFacingItsWay()
    {
        TurnAndLandOnTheWall();
        Play(5, RightArrow);
        // This is the wall's right face at x -4 plus half the player's width.
        Assert.Equal(-3.5f, Position.x, 3);
        Assert.Equal(-3.4f, Position.y, 3);
        Assert.Equal(("Duck Running", new Vector3(1, -1, 1)), (Animator.state, Animator.transform.localScale));
    }

    [Fact]
    public void DuckFloatsInTheWater()
    {
        TurnAndLandOnTheWall();
        Play(40, LeftArrow);
        Assert.InRange(Enumerable.Range(0, 100).Max(i => { Engine.Frame(); return Position.x; }), -2, 0);
    }

    [Fact]
    public void GoalLoadsTheNextScene()
    {
        Play(20, RightArrow);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void LeavingTheViewReloadsTheScene()
    {
        var first = Player;
        Play(70, LeftArrow);
        Assert.NotSame(first, Player);
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void TimerRunsAcrossScenesStopsInScene10AndPStartsOver()
    {
        Play(200, RightArrow);
        Assert.Equal((10, "0:3.39"), SceneAndTimer);
        Play(10);
        Assert.Equal((10, "0:3.39"), SceneAndTimer);
        Play(1, P);
        // A LoadScene call only takes effect at the start of the next Engine.Frame, hence the
        // extra frame before checking.
        Play(1);
        Assert.Equal((0, "0:0.00"), SceneAndTimer);
        Play(5);
        Assert.Equal((0, "0:0.09"), SceneAndTimer);
    }

    [Fact]
    public void SelectingThePlayerDrawsBothGroundDetectionBoxes()
    {
        var console = new System.IO.StringWriter();
        // Gizmos.DrawWireCube writes to the console, so redirecting it captures the boxes.
        System.Console.SetOut(console);
        Player.gameObject.SendMessage("OnDrawGizmosSelected");
        // The red box is centered on the rabbit probe at (1, -3.5) and the yellow one on the duck
        // probe at (0.5, -3). Each size is twice the area Level.Build set.
        Assert.Equal("red wire cube (1.00, -3.50, 0.00) (0.80, 0.20, 0.00)\nyellow wire cube (0.50, -3.00, 0.00) (0.20, 0.80, 0.00)\n", console.ToString());
    }
}
