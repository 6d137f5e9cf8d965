/*
 * Carries menu choices and wave counts between scenes. The object survives scene loads, Start
 * stores it in the static instance, and every static getter and counter goes through that
 * instance, so they work only after Start has run. The crowd size is held as input field text,
 * which getCrowdSize parses.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameInfo : MonoBehaviour
{

    public static GameInfo instance;
    public InputField crowdSize;
    public Slider crowdSpeed;
    public int wavedAt;
    public int correctlyWaved;
    
    void Awake()
    {
        DontDestroyOnLoad(this);
        DontDestroyOnLoad(instance);
    }

    private void Start()
    {
        instance = this;
    }

    public static int getCrowdSize()
    {
        return System.Int32.Parse(instance.crowdSize.text);
    }

    public static float getCrowdSpeed()
    {
        return 2f;
    }

    public void StartEasyGame()
    {
        instance.crowdSize.text = "9";
        SceneManager.LoadScene("MainScene");
    }

    public void StartHardGame()
    {
        instance.crowdSize.text = "30";
        SceneManager.LoadScene("MainScene");
    }

    public static int getWaved()
    {
        return instance.wavedAt;
    }

    public static int getCorrect()
    {
        return instance.correctlyWaved;
    }

    public static void addCorrect()
    {
        instance.correctlyWaved += 1;
    }

    public static void addWaved()
    {
        instance.wavedAt += 1;
    }
}
