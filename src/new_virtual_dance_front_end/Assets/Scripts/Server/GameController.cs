/*
 * Runs one timed round of finding a person in a wandering crowd. Start pools the clothing items
 * from six body-part arrays, spawns the crowd through CreateNumberOfPeople and starts a
 * once-per-second countDown. CreateNumberOfPeople picks a target item, writes the hint text from
 * CreateHint and names one spawned person "Correct"; only that person wears the target item. On a
 * left click, Update raycasts into the scene. A hit on "Correct" scores, destroys that person and
 * spawns one replacement, which also picks a new target and hint. Score and remaining time live
 * only in their UI label text and are parsed back whenever they change.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using UnityEngine.SceneManagement;

public class GameController : MonoBehaviour
{
    public Animation waveAnim;
    public GameObject phone;

    public int peopleToCreate;
    /// <summary>
    /// Spawn spread: people are placed within half of these values on either side of the origin on
    /// X and Z.
    /// </summary>
    public float xMax, zMax;
    public Text timeText;
    public Text scoreText;
    public Text scoreText2;
    public Text hintText;
    public AudioSource[] backgroundMusic;
    public AudioSource correctSound;
    public AudioSource incorrectSound;
    public GameObject prefab;
    public GameObject[] leftArm;
    public GameObject[] rightArm;
    public GameObject[] leftLeg;
    public GameObject[] rightLeg;
    public GameObject[] head;
    public GameObject[] torso;
    public GameObject heart;
    /// <summary>
    /// Spawned people, indexed by their loop index in CreateNumberOfPeople.
    /// </summary>
    private GameObject[] crowd;
    /// <summary>
    /// Pool the target item is drawn from; Start builds it from all six body-part arrays.
    /// </summary>
    private GameObject[] allItems;
    /// <summary>
    /// The current target item prefab, replaced on every CreateNumberOfPeople call.
    /// </summary>
    private GameObject thingToKnow;
    /// <summary>
    /// Starts false, so the first right click moves the phone to the off-screen position.
    /// </summary>
    private bool phoneHidden;

    void Start()
    {
        scoreText2.text = "Score: ";
        scoreText.text = "0";
        timeText.text = "60";
        // allItems must be filled before CreateNumberOfPeople runs, because the target is drawn
        // from it.
        allItems = head.Concat(torso).Concat(leftArm).Concat(rightArm).Concat(leftLeg).Concat(rightLeg).ToArray();
        // Sized from the crowd size chosen before this scene loaded, which GameInfo keeps as the
        // text of an input field.
        crowd = new GameObject[GameInfo.getCrowdSize() + 1];
        CreateNumberOfPeople(GameInfo.getCrowdSize(), xMax, zMax);
        // countDown first runs after one second and then every second.
        InvokeRepeating("countDown", 1.0f, 1f);
    }

    void Update()
    {
        // A new wave is accepted only after the previous wave animation has finished.
        if (Input.GetMouseButtonDown(0) && !waveAnim.isPlaying)
        {
            waveAnim.Play();
            RaycastHit hit;
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

            // Clicks that hit nothing within 100 units count as neither correct nor waved.
            if (Physics.Raycast(ray, out hit, 100.0f))
            {
                // Only the target person is named Correct; CreateNumberOfPeople names every other
                // person False plus its index.
                if (hit.transform.name == "Correct")
                {
                    correctSound.Play();
                    GameInfo.addCorrect();
                    Destroy(hit.transform.gameObject);
                    // Spawning one replacement also picks a new target item and overwrites the
                    // hint, so each correct wave starts a new search.
                    CreateNumberOfPeople(1, xMax, zMax);
                    
                    // The score exists only as label text, so it is parsed, incremented and
                    // written back; for example 4 becomes 5.
                    scoreText.text = "" + (System.Int32.Parse(scoreText.text) + 1);
                }
                else
                {
                    incorrectSound.Play();
                    GameInfo.addWaved();
                }
            }
        }

        // Right click toggles the phone between a shown position and a far off-screen one.
        if (Input.GetMouseButtonDown(1))
        {
            if(phoneHidden)
            {
                var newPhonePos = new Vector3(195.4f, 77.2f);
                phone.transform.position = newPhonePos;
                phoneHidden = false;
            } else {
                phoneHidden = true;
                var newPhonePos = new Vector3(-316.6f, -800f);
                phone.transform.position = newPhonePos;
            }
        }
    }

    /// <summary>
    /// InvokeRepeating calls this once a second. It reads the remaining time from the label,
    /// switches the background track at fixed second marks and ends the round at zero.
    /// </summary>
    void countDown()
    {
        var time = System.Int32.Parse(timeText.text);

        // Each mark stops the previous track and starts the next, so backgroundMusic must be
        // ordered by when each track plays.
        if (time == 40) {
            backgroundMusic[0].Stop();
            backgroundMusic[1].Play();
        }
        if (time == 20) {
            backgroundMusic[1].Stop();
            backgroundMusic[2].Play();
        }
        if (time == 10) {
            backgroundMusic[2].Stop();
            backgroundMusic[3].Play();
        }
        if (time == 6) {
            backgroundMusic[3].Stop();
            backgroundMusic[4].Play();
        }
        if (time == 3) {
            backgroundMusic[4].Stop();
            backgroundMusic[5].Play();
        }
        // The check uses the value before it is decremented, so with the label starting at 60 the
        // End scene loads on the sixty-first tick.
        if(time == 0) {
            backgroundMusic[3].Stop();
            SceneManager.LoadScene("End");
        }

        // The label is written after the checks, so each mark fires on the tick that reads it; for
        // example, the tick that reads 40 switches tracks and then shows 39.
        timeText.text = "" + (time - 1);
    }

    /// <summary>
    /// Maps an item's object name to a hint line and falls back to a not-found message for unknown
    /// names.
    /// </summary>
    string CreateHint(string theName)
    {
        // Instantiated copies carry a (Clone) suffix; removing the last seven characters, the
        // length of "(Clone)", recovers the prefab name, so the switch matches both prefabs and
        // copies.
        if (theName.Contains("Clone"))
        {
            theName = theName.Substring(0, theName.Length - 7);
        }

        switch (theName)
        {
            case "tentacle":
                return "You might've seen enough hentai to know where this is going.\n";
            case "microwave":
                return "I'm wearing a Micro. Wave at me.\n";
            case "handbag":
                return "You'd be surprised how much I can fit into this bag!\n";
            case "baguette":
                return "Don't you just love baguettes? Hon hon, oui oui!\n";
            case "chair":
                return "If you feel like sitting down, well, you're in good company!\n";
            case "lady_leg":
                return "I'm wearing something fishy.\n";
            case "fire_hydrant":
                return "I hope there aren't any dogs nearby!\n";
            case "flower_pot":
                return "Potty Squatty!\n";
            case "Toast":
                return "I'm feeling really toasty!\n";
            case "eggs":
                return "I had a really nice english breakfast earlier.\n";
            case "lady_body":
                return "I'm thin as air, just so you know.\n";
            case "Cactus":
                return "Careful of you might get stung.\n";
            case "Lamp":
                return "I'm full of bright ideas.\n";
            default:
                return "Didn't find anything with the name " + theName;
        }
    }

    /// <summary>
    /// Picks one target item, chooses which new person wears it and spawns numberOfPeople dressed
    /// people at random spots, each with a heart marker, movement, a collider and hover handling.
    /// The xMax and zMax parameters shadow the fields of the same names.
    /// </summary>
    void CreateNumberOfPeople(int numberOfPeople, float xMax, float zMax)
    {
        // randomNum is the loop index of the person who gets the target item and the name Correct;
        // integer Random.Range excludes the upper bound, so it is a valid index whenever
        // numberOfPeople is positive.
        int randomNum = Random.Range(0, numberOfPeople);
        thingToKnow = allItems[Random.Range(0, allItems.Length)];
        Debug.Log("The specific item: " + thingToKnow.name);
        hintText.text = CreateHint(thingToKnow.name);
        // type records which array holds the target: 0 torso, 1 right arm, 2 left arm, 3 right
        // leg, 4 left leg, 5 head. The checks run in order, so an item found in two arrays would
        // take the later code.
        var type = 0;

        if (torso.Contains(thingToKnow)) 
        {
            type = 0;
        }
        if (rightArm.Contains(thingToKnow)) 
        {
            type = 1;
        }
        if (leftArm.Contains(thingToKnow))
        {
            type = 2;
        }
        if (rightLeg.Contains(thingToKnow)) 
        {
            type = 3;
        }
        if (leftLeg.Contains(thingToKnow))
        {
            type = 4;
        }
        if (head.Contains(thingToKnow))
        {
            type = 5;
        }

        for (int i = 0; i < numberOfPeople; i++)
        {
            // personType is the one body slot left unclothed on this person; rerolling until it
            // differs from type ensures every person has an item in the target's slot.
            var personType = Random.Range(0, 6);

            while (personType == type)
            {
                personType = Random.Range(0, 6);
            }

            // Equals (Random.value - 0.5) * xMax, a spread of half xMax on either side of zero;
            // with xMax 20 and a value of 0.75, 1.25 * 20 - 20 gives 5.
            float newX = (Random.value + 0.5f) * xMax - xMax;
            float newZ = (Random.value + 0.5f) * zMax - zMax;

            GameObject createdPrefab = Instantiate(prefab);

            // Clothing is parented to armature bones so it follows the rig; each slot below pairs
            // a base mesh with its bone.
            Transform prefabArmature = createdPrefab.transform.Find("Armature");
            Transform armatureBone = prefabArmature.transform.Find("Bone");

            if (personType != 0) //torso
            {
                // Each clothed slot hides the base mesh for that body part, so only the unclothed
                // slot keeps its plain body visible.
                var clothingBase = createdPrefab.transform.Find("Cube").gameObject.GetComponent<Renderer>();
                clothingBase.enabled = false;

                Transform torsoBone = armatureBone.transform;

                GameObject torsoClothes;
                // Only the chosen person gets a copy of the target itself; everyone else gets a
                // random item from the same array in that slot.
                if (type == 0 && i == randomNum)
                {
                    torsoClothes = Instantiate(thingToKnow);
                }
                else if (type == 0)
                {
                    torsoClothes = Instantiate(torso[Random.Range(0, torso.Length)]);

                    // Clones carry a (Clone) suffix, so comparing against the target's name plus
                    // that suffix rejects the target and rerolls until a different item comes up.
                    while (torsoClothes.name == thingToKnow.name + "(Clone)")
                    {
                        Destroy(torsoClothes);
                        torsoClothes = Instantiate(torso[Random.Range(0, torso.Length)]);
                    }
                }
                else
                {
                    torsoClothes = Instantiate(torso[Random.Range(0, torso.Length)]);
                }
                // When the target is not a torso item, the correct person's torso item is added to
                // the hint as a second clue; nothing is added when that person's unclothed slot is
                // the torso.
                if (i == randomNum && type != 0)
                {
                    hintText.text = hintText.text + "\n" + CreateHint(torsoClothes.name);
                }
                torsoClothes.transform.SetParent(torsoBone);
            }

            if (personType != 1) //rightArm
            {
                var clothingBase = createdPrefab.transform.Find("Cube.002").gameObject.GetComponent<Renderer>();
                clothingBase.enabled = false;
                Transform rightArmBone = armatureBone.transform.Find("Bone.003");

                GameObject rArmClothes;
                if (type == 1 && i == randomNum)
                {
                    rArmClothes = Instantiate(thingToKnow);
                }
                else if (type == 1)
                {
                    rArmClothes = Instantiate(rightArm[Random.Range(0, rightArm.Length)]);

                    while (rArmClothes.name == thingToKnow.name + "(Clone)")
                    {
                        Destroy(rArmClothes);
                        rArmClothes = Instantiate(rightArm[Random.Range(0, rightArm.Length)]);
                    }
                } else {
                    rArmClothes = Instantiate(rightArm[Random.Range(0, rightArm.Length)]);
                }
                rArmClothes.transform.SetParent(rightArmBone);
            }

            if (personType != 2) //leftArm
            {
                var clothingBase = createdPrefab.transform.Find("Cube.003").gameObject.GetComponent<Renderer>();
                clothingBase.enabled = false;
                Transform leftArmBone = armatureBone.transform.Find("Bone.002");

                GameObject lArmClothes;
                if (type == 2 && i == randomNum)
                {
                    lArmClothes = Instantiate(thingToKnow);
                }
                else if (type == 2)
                {
                    lArmClothes = Instantiate(leftArm[Random.Range(0, leftArm.Length)]);

                    while (lArmClothes.name == thingToKnow.name + "(Clone)")
                    {
                        Destroy(lArmClothes);
                        lArmClothes = Instantiate(leftArm[Random.Range(0, leftArm.Length)]);
                    }
                } else {
                    lArmClothes = Instantiate(leftArm[Random.Range(0, leftArm.Length)]);
                }
                lArmClothes.transform.SetParent(leftArmBone);
            }

            if (personType != 3) //rightLeg
            {
                var clothingBase = createdPrefab.transform.Find("Cube.004").gameObject.GetComponent<Renderer>();
                clothingBase.enabled = false;

                Transform rightLegBone = armatureBone.transform.Find("Bone.005");

                GameObject rLegClothes;
                if (type == 3 && i == randomNum)
                {
                    rLegClothes = Instantiate(thingToKnow);
                }
                else if (type == 3)
                {
                    rLegClothes = Instantiate(rightLeg[Random.Range(0, rightLeg.Length)]);

                    while (rLegClothes.name == thingToKnow.name + "(Clone)")
                    {
                        Destroy(rLegClothes);
                        rLegClothes = Instantiate(rightLeg[Random.Range(0, rightLeg.Length)]);
                    }
                } else {
                    rLegClothes = Instantiate(rightLeg[Random.Range(0, rightLeg.Length)]);
                }
                rLegClothes.transform.SetParent(rightLegBone);
            }

            if (personType != 4) //leftLeg
            {
                var clothingBase = createdPrefab.transform.Find("Cube.005").gameObject.GetComponent<Renderer>();
                clothingBase.enabled = false;

                Transform leftLegBone = armatureBone.transform.Find("Bone.004");

                GameObject lLegClothes;
                if (type == 4 && i == randomNum)
                {
                    lLegClothes = Instantiate(thingToKnow);
                }
                else if (type == 4)
                {
                    lLegClothes = Instantiate(leftLeg[Random.Range(0, leftLeg.Length)]);

                    while (lLegClothes.name == thingToKnow.name + "(Clone)")
                    {
                        Destroy(lLegClothes);
                        lLegClothes = Instantiate(leftLeg[Random.Range(0, leftLeg.Length)]);
                    }
                } else {
                    lLegClothes = Instantiate(leftLeg[Random.Range(0, leftLeg.Length)]);
                }
                lLegClothes.transform.SetParent(leftLegBone);
            }

            if (personType != 5) //head
            {
                var clothingBase = createdPrefab.transform.Find("Cube.001").gameObject.GetComponent<Renderer>();
                clothingBase.enabled = false;

                Transform headBone = armatureBone.transform.Find("Bone.001");
                GameObject headClothes;
                if (type == 5 && i == randomNum)
                {
                    headClothes = Instantiate(thingToKnow);
                }
                else if (type == 5)
                {
                    headClothes = Instantiate(head[Random.Range(0, head.Length)]);

                    while (headClothes.name == thingToKnow.name + "(Clone)")
                    {
                        Destroy(headClothes);
                        headClothes = Instantiate(head[Random.Range(0, head.Length)]);
                    }
                } else {
                    headClothes = Instantiate(head[Random.Range(0, head.Length)]);
                }
                // The head item likewise becomes an extra clue, but only when the target is not
                // itself a head item and the head slot is clothed.
                if (i == randomNum && type != 5)
                {
                    hintText.text = hintText.text + "\n" + CreateHint(headClothes.name);
                }

                headClothes.transform.SetParent(headBone);
            }

            // MouseOver looks up a child named Heart(Clone), the name Instantiate gives a copy of
            // an object named Heart, so the heart prefab's name must match.
            GameObject heartClone = Instantiate(heart);
            heartClone.transform.SetParent(createdPrefab.transform);

            // Only X and Z are random; every person starts at the same height.
            var newPos = new Vector3(newX, 2.1f, newZ);
            createdPrefab.transform.position = newPos;

            // move requires a CharacterController, so adding it also adds one; the capsule
            // collider gives the click raycast a body-sized target whose center is one unit above
            // the pivot.
            createdPrefab.AddComponent<move>();
            CapsuleCollider cap = createdPrefab.AddComponent<CapsuleCollider>();
            createdPrefab.AddComponent<MouseOver>();
            cap.height = 5f;
            cap.radius = 2.5f;
            cap.center = new Vector3(0.0f, 1.0f, 0.0f);

            // Update's raycast compares against this name, so renaming either side breaks scoring.
            if(i == randomNum)
            {
                createdPrefab.name = "Correct";
            } else {
                createdPrefab.name = "False" + i;
            }

            // People are stored by loop index, so a single replacement overwrites slot 0.
            crowd[i] = createdPrefab;
        }
    }
}
