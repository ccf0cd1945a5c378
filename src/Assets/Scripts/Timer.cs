/*
 * Shows the elapsed run time as minutes:seconds.hundredths on a Text that survives scene loads. It
 * stops once the scene with build index 10 becomes active, and P returns to scene 0.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Timer : MonoBehaviour
{
    private Text text;
    private float time;
    private bool stopTimer = false;

    // Start is called before the first frame update
    void Start()
    {
        text = GetComponent<Text>();
        // Keeps the parent alive across loads so time keeps adding up over levels; this requires
        // the object to have a parent.
        DontDestroyOnLoad(transform.parent.gameObject);
        SceneManager.activeSceneChanged += OnLevelWasLoaded;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.P))
        {
            SceneManager.LoadScene(0);
            Destroy(gameObject);
        }

        if (stopTimer)
        {
            return;
        }
        
        // For time 75.456: m is 1, s is 15 and c is 45, giving "1:15.45". Seconds are not
        // zero-padded, so 65.3 shows as "1:5.30".
        int m = (int)Mathf.Floor(time / 60);
        int s = (int)Mathf.Floor(time - m * 60);
        int c = (int)Mathf.Floor((time - m * 60 - s) * 100);
        text.text = m.ToString() + ":" + s.ToString() + "." + c.ToString("00");
        // Time is added after the display, so the shown value trails by one frame.
        time += Time.deltaTime;
    }

    private void OnLevelWasLoaded(Scene current, Scene next)
    {
        // Nothing shown resets stopTimer, so once set the timer stays frozen.
        if (next.buildIndex == 10)
        {
            stopTimer = true;
        }
    }
}
