// The host's part of Unity for the game: builds its three scenes in code from blank placeholders,
// takes the mouse as typed commands, runs the frames and prints what the screen shows.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Host
{
    const string Commands = "commands: easy, hard, click X Y, rclick, hover X Y, wait S";

    /// <summary>
    /// LoadScene only marks the menu as pending, so the first frame ends by building it and the
    /// second runs the Start of the scripts it made; only then is the screen printed.
    /// </summary>
    public static void Start()
    {
        SceneManager.scenes["Menu"] = Menu;
        SceneManager.scenes["MainScene"] = MainScene;
        // The end scene builds nothing, so all that is left after loading it is the root objects
        // that were kept.
        SceneManager.scenes["End"] = () => { };
        SceneManager.LoadScene("Menu");
        Frames(2);
        Show();
    }

    public static void Command(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        var numbers = words.Skip(1).Select(word => float.TryParse(word, out var number) ? number : float.NaN).ToArray();

        // A word that is not a number becomes NaN; emptying the words then leaves a key such as "
        // 2" that no case matches, so the help line is printed.
        if (numbers.Any(float.IsNaN))
        {
            words = new string[0];
        }
        // The key joins the command with its count of numbers, so "click 400 300" gives "click 2";
        // a command with too few or too many numbers, such as "click 10", falls to the default,
        // and so does an empty line, which gives " 0".
        switch (words.FirstOrDefault() + " " + numbers.Length)
        {
            case "easy 0":
                GameInfo.instance.StartEasyGame();
                Frames(3); // the load, the crowd made in the scene's Start, the crowd's own Start
                break;
            case "hard 0":
                GameInfo.instance.StartHardGame();
                Frames(3);
                break;
            case "click 2":
                Input.mousePosition = new Vector3(numbers[0], numbers[1]);
                Input.PressMouseButton(0);
                Frames(2); // the click, then the Start of whoever it made
                break;
            case "rclick 0":
                Input.PressMouseButton(1);
                Frames(1);
                break;
            case "hover 2":
                Input.mousePosition = new Vector3(numbers[0], numbers[1]);
                Frames(1);
                break;
            case "wait 1":
                // Sixty frames a second: "wait 0.5" runs 30 frames, and a negative wait runs none.
                Frames((int)Math.Round(numbers[0] * 60));
                break;
            default:
                Console.WriteLine(Commands);
                return;
        }
        Show();
    }

    static void Frames(int count)
    {
        for (var i = 0; i < count; i++)
        {
            PlayerLoop.RunFrame();
        }
    }

    /// <summary>
    /// Each person's point is the camera's screen point of its world position, in the same pixels
    /// that click and hover take, so a printed pair can be typed back to aim at that person.
    /// </summary>
    static void Show()
    {
        Console.WriteLine("== " + SceneManager.activeScene);
        var game = Object.FindObjectsOfType<GameController>().FirstOrDefault();

        if (game != null)
        {
            Console.WriteLine("time " + game.timeText.text + "  " + game.scoreText2.text + game.scoreText.text);
            Console.WriteLine(game.hintText.text.TrimEnd());
            Console.WriteLine("phone " + game.phone.transform.position);

            // People are told apart from other objects only by carrying a CapsuleCollider.
            foreach (var person in Object.FindObjectsOfType<CapsuleCollider>().Select(collider => collider.transform))
            {
                var screen = Camera.main.WorldToScreenPoint(person.position);
                Console.WriteLine(person.name + " " + Math.Round(screen.x) + " " + Math.Round(screen.y) + " " + string.Join(" ", Worn(person)));
            }
        }
        if (SceneManager.activeScene == "End")
        {
            Console.WriteLine("correct " + GameInfo.getCorrect() + ", waved at " + GameInfo.getWaved());
        }
    }

    // the items under a person, and "heart" while its heart shows
    public static IEnumerable<string> Worn(Transform parent)
    {
        // Walks depth first into every child, clone or not, so an item nested under a bone is
        // found; a clone with no Renderer counts as shown, and one whose Renderer is off is left
        // out while its children are still walked. "Lamp(Clone)" yields "Lamp".
        foreach (Transform child in parent)
        {
            if (child.name.EndsWith("(Clone)") && child.GetComponent<Renderer>()?.enabled != false)
            {
                yield return child.name == "Heart(Clone)" ? "heart" : child.name.Replace("(Clone)", "");
            }
            foreach (var name in Worn(child))
            {
                yield return name;
            }
        }
    }

    static void Menu()
    {
        var menu = new GameObject("Menu");
        // The GameInfo is given a blank InputField on its own object as its crowdSize.
        menu.AddComponent<GameInfo>().crowdSize = menu.AddComponent<InputField>();
    }

    /// <summary>
    /// The camera looks down from y 50 over a view 40 units high; at 800 by 600 pixels it is about
    /// 53.3 units wide, one pixel is 1/15 of a unit, and pixel (400, 300) lies over world x 0, z 0.
    /// </summary>
    static void MainScene()
    {
        var camera = Make<Camera>("Main Camera");
        camera.orthographicSize = 20f;
        camera.pixelWidth = 800;
        camera.pixelHeight = 600;
        camera.transform.position = new Vector3(0f, 50f, 0f);
        camera.transform.rotation = Quaternion.Euler(90f, 0f, 0f); // straight down, the screen's up along Z

        var game = Make<GameController>("GameController");
        game.waveAnim = Make<Animation>("Arm");
        game.waveAnim.length = 1f;
        game.phone = new GameObject("Phone");
        game.phone.transform.position = new Vector3(195.4f, 77.2f);
        game.xMax = 40f;
        game.zMax = 30f;
        game.timeText = Make<Text>("Time");
        game.scoreText = Make<Text>("Score");
        game.scoreText2 = Make<Text>("Score label");
        game.hintText = Make<Text>("Hint");
        game.backgroundMusic = Enumerable.Range(0, 6).Select(i => Make<AudioSource>("music " + i)).ToArray();
        game.backgroundMusic[0].Play(); // Play On Awake
        game.correctSound = Make<AudioSource>("correct");
        game.incorrectSound = Make<AudioSource>("incorrect");
        // The template stays live in the scene but has no CapsuleCollider, so Show and the raycast
        // never treat it as a person.
        game.prefab = Person();
        game.heart = Make<Renderer>("Heart").gameObject;
        game.head = Items("microwave", "Lamp");
        game.torso = Items("lady_body", "chair", "eggs");
        game.leftArm = Items("handbag", "tentacle");
        game.rightArm = Items("baguette", "Toast");
        game.leftLeg = Items("lady_leg", "Cactus");
        game.rightLeg = Items("fire_hydrant", "flower_pot");
    }

    /// <summary>
    /// Builds Person with an Armature whose Bone has children Bone.001 to Bone.005, beside Cube and
    /// Cube.001 to Cube.005, each cube carrying a Renderer.
    /// </summary>
    static GameObject Person()
    {
        var person = new GameObject("Person").transform;
        var bone = Child("Bone", Child("Armature", person));
        Child("Cube", person).gameObject.AddComponent<Renderer>();

        for (var i = 1; i <= 5; i++)
        {
            Child("Bone.00" + i, bone);
            Child("Cube.00" + i, person).gameObject.AddComponent<Renderer>();
        }
        return person.gameObject;
    }

    static Transform Child(string name, Transform parent)
    {
        var child = new GameObject(name).transform;
        child.SetParent(parent);
        return child;
    }

    static T Make<T>(string name) where T : Component, new()
    {
        return new GameObject(name).AddComponent<T>();
    }

    static GameObject[] Items(params string[] names)
    {
        return names.Select(name => new GameObject(name)).ToArray();
    }
}
