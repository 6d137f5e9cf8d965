// One test a job, played through the example's host as a player would; one class, as the engine's state is shared.
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

public class GameTests
{
    /// <summary>
    /// Start loads the menu, which unloads any scene left by a previous test, and the level command
    /// then builds the crowd; Single checks that exactly one GameController is live.
    /// </summary>
    static GameController Play(string level)
    {
        Host.Start();
        Host.Command(level);
        return Object.FindObjectsOfType<GameController>().Single();
    }

    static Transform[] People()
    {
        return Object.FindObjectsOfType<CapsuleCollider>().Select(collider => collider.transform).ToArray();
    }

    /// <summary>
    /// Unrounded screen coordinates of the person's world position, in the form that a click or
    /// hover command parses.
    /// </summary>
    static string At(Transform person)
    {
        var screen = Camera.main.WorldToScreenPoint(person.position);
        return screen.x + " " + screen.y;
    }

    [Theory]
    [InlineData("easy", 9)]
    [InlineData("hard", 30)]
    public void TheMenuStartsACrowdWithOneCorrectPerson(string level, int crowdSize)
    {
        var game = Play(level);

        Assert.Equal("MainScene", SceneManager.activeScene);
        Assert.Equal(crowdSize, People().Length);
        Assert.Single(People(), person => person.name == "Correct");
        Assert.Equal("60", game.timeText.text);
        Assert.Equal("0", game.scoreText.text);
        Assert.DoesNotContain("Didn't find anything", game.hintText.text);
        // Reads the private field thingToKnow; its object's name must be among the items Worn
        // lists on the Correct person and on no one else.
        var item = ((GameObject)typeof(GameController).GetField("thingToKnow", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(game)).name;
        Assert.Equal("Correct", Assert.Single(People(), person => Host.Worn(person).Contains(item)).name);
    }

    [Fact]
    public void WavingAtTheCorrectPersonScoresAndBringsANewOne()
    {
        var game = Play("easy");
        var correct = People().Single(person => person.name == "Correct");

        Host.Command("click " + At(correct));

        Assert.True(game.correctSound.isPlaying);
        Assert.Equal("1", game.scoreText.text);
        Assert.Equal(1, GameInfo.getCorrect());
        Assert.Equal(9, People().Length);
        var next = Assert.Single(People(), person => person.name == "Correct");
        // A new Correct person replaces the old one rather than the same object being reused.
        Assert.NotSame(correct, next);
        var hint = typeof(GameController).GetMethod("CreateHint", BindingFlags.Instance | BindingFlags.NonPublic);
        // Calls the private CreateHint with each item the new person wears; the hint text must
        // begin with the hint for at least one of them.
        Assert.Contains(Host.Worn(next), item => game.hintText.text.StartsWith((string)hint.Invoke(game, new object[] { item })));
    }

    [Fact]
    public void WavingAtAnyoneElseOnlyCountsTheWave()
    {
        var game = Play("easy");

        // Far off the screen the ray meets no one, so neither a sound nor a wave is counted.
        Host.Command("click -1000 -1000");
        Assert.False(game.incorrectSound.isPlaying);
        Assert.Equal(0, GameInfo.getWaved());

        // Lets one second pass, the length given to the wave animation in MainScene, before the
        // next click.
        Host.Command("wait 1");
        Host.Command("click " + At(People().First(person => person.name != "Correct")));
        Assert.True(game.incorrectSound.isPlaying);
        Assert.Equal(1, GameInfo.getWaved());

        // Straight after the wrong wave, a click on the Correct person neither scores nor plays
        // the correct sound.
        Host.Command("click " + At(People().Single(person => person.name == "Correct")));
        Assert.False(game.correctSound.isPlaying);
        Assert.Equal("0", game.scoreText.text);
        Assert.Equal(0, GameInfo.getCorrect());
    }

    [Fact]
    public void TheRightButtonHidesAndShowsThePhone()
    {
        var game = Play("easy");

        Host.Command("rclick");
        Assert.Equal(new Vector3(-316.6f, -800f), game.phone.transform.position);
        Host.Command("rclick");
        Assert.Equal(new Vector3(195.4f, 77.2f), game.phone.transform.position);
    }

    [Fact]
    public void TheMusicChangesAsTimeRunsOutThenTheEndKeepsTheCounts()
    {
        var game = Play("easy");
        Host.Command("click " + At(People().Single(person => person.name == "Correct")));

        // Each wait is 60 frames; the expected track changes at 40, 20, 10, 6 and 3 seconds left,
        // so at 15 seconds only track 2 plays.
        for (var time = 59; time >= 0; time--)
        {
            Host.Command("wait 1");
            Assert.Equal("" + time, game.timeText.text);
            var music = time >= 40 ? 0 : time >= 20 ? 1 : time >= 10 ? 2 : time >= 6 ? 3 : time >= 3 ? 4 : 5;
            Assert.Equal(new[] { music }, Enumerable.Range(0, 6).Where(i => game.backgroundMusic[i].isPlaying));
        }
        Assert.Equal("MainScene", SceneManager.activeScene);

        // One more second after 0 ends the game: no person is left, the GameInfo survives the
        // load, and its correct count is still 1.
        Host.Command("wait 1");
        Assert.Equal("End", SceneManager.activeScene);
        Assert.Empty(People());
        Assert.Contains(GameInfo.instance, Object.FindObjectsOfType<GameInfo>());
        Assert.Equal(1, GameInfo.getCorrect());
    }

    [Fact]
    public void AHeartShowsOverThePersonUnderTheMouse()
    {
        Play("easy");
        // the one farthest from the others, whom no one hides as it walks
        var person = People().OrderByDescending(one => People().Where(other => other != one).Min(other => Vector3.Distance(one.position, other.position))).First();
        // Find looks only at direct children, so the heart clone must sit right under the person.
        var heart = person.Find("Heart(Clone)").GetComponent<Renderer>();

        Host.Command("hover " + At(person));
        Assert.True(heart.enabled);
        Host.Command("hover -1000 -1000");
        Assert.False(heart.enabled);
    }

    [Fact]
    public void ThePeopleWalk()
    {
        Play("easy");
        var before = People().Select(person => person.position).ToArray();

        // Assert.NotEqual compares the positions field by field with no tolerance, so any movement
        // at all passes.
        Host.Command("wait 1");

        Assert.All(People().Zip(before), pair => Assert.NotEqual(pair.Second, pair.First.position));

        Host.Command("wait 30");
        // After 31 seconds in all, each person is still within 7.5 units of where it began; Zip
        // pairs people with their first positions by the order FindObjectsOfType gives.
        Assert.All(People().Zip(before), pair => Assert.InRange(Vector3.Distance(pair.Second, pair.First.position), 0f, 7.5f));
    }
}
