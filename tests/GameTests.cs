/*
 * Drives the game through the text lines that Program reads and checks the engine objects' state
 * afterwards. Each test's constructor points Console output at a private buffer and starts the
 * program. Play then feeds lines to Program.Do and returns only what they printed, so tests can
 * count sound and fizzle messages. Tests that need a running level build on Begin and find nodes
 * and packets through the engine's object search.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// The engine stand-in's state is static.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays the player's scene "01" through the lines that the program reads.</summary>
public class GameTests
{
    /// <summary>
    /// Each pick is paired with a click on the next node along y = 0, at x = 2, 4, …, 12, so the
    /// six presses place six different peeps.
    /// </summary>
    static readonly string[] PlaceAll =
    {
        "press Peep", "click 2 0",
        "press PeepHeatAndValueChanger", "click 4 0",
        "press PeepPacketDuplicator", "click 6 0",
        "press PeepSpeedChanger", "click 8 0",
        "press PeepValueIncreaserHeatSpreader", "click 10 0",
        "press PeepWipesOutAndCoolsDown", "click 12 0",
    };

    /// <summary>
    /// xUnit builds a new instance for every test, so each test has its own buffer and its own
    /// Program.Start.
    /// </summary>
    readonly StringWriter output = new StringWriter();

    public GameTests()
    {
        // The redirect must come before Start, because TitleShowsAtStartWithItsMusic reads the
        // title sound that Start prints without calling Play.
        Console.SetOut(output);
        Program.Start();
    }

    string Play(params string[] lines)
    {
        // Clearing first makes the returned text cover only these lines, which Count-based
        // assertions rely on.
        output.GetStringBuilder().Clear();
        foreach (string line in lines)
        {
            Program.Do(line);
        }
        return output.ToString();
    }

    /// <summary>
    /// Loads level 1, places all six peeps and presses Begin.
    /// </summary>
    void Begin() => Play(new[] { "type 1", "press GO" }.Concat(PlaceAll).Append("press Begin").ToArray());

    /// <summary>
    /// Single throws unless exactly one node has the name.
    /// </summary>
    static Node NodeNamed(string name) => Object.FindObjectsOfType<Node>().Single(n => n.name == name);

    /// <summary>
    /// The packet with the largest x is treated as the front one; ties go to the last one in sort
    /// order.
    /// </summary>
    static Packet Lead() => Object.FindObjectsOfType<Packet>().OrderBy(p => p.transform.position.x).Last();

    /// <summary>
    /// Splitting on the part gives one more piece than matches, e.g. "fizzle x fizzle" splits into
    /// 3 pieces, so the count is 2.
    /// </summary>
    static int Count(string text, string part) => text.Split(part).Length - 1;

    [Fact]
    public void TitleShowsAtStartWithItsMusic()
    {
        Assert.True(TitleScreen.instance.screenRoot.activeInHierarchy);
        Assert.True(TitleScreen.instance.audioSource.isPlaying);
        Assert.Contains("sound: title", output.ToString());
    }

    [Fact]
    public void LevelNumberAndGoLoadThatLevel()
    {
        // A non-numeric level and the typed 3 must neither print an exception nor leave the title.
        Assert.DoesNotContain("Exception", Play("type one", "press GO", "type 3", "press GO"));
        Assert.True(TitleScreen.instance.screenRoot.activeSelf);

        // The two-second wait lets the load finish before the screens are checked.
        Play("type 1", "press GO", "wait 2");
        Assert.False(TitleScreen.instance.screenRoot.activeSelf);
        Assert.False(TitleScreen.instance.audioSource.isPlaying);
        Assert.True(NodeManager.instance.levels[0].activeSelf);
        Assert.True(PeepPlacer.instance.peepPlacementSidebarUI.gameObject.activeSelf);
        Assert.True(MusicController.instance.introSource.isPlaying);
    }

    [Fact]
    public void CreditsOpenAndAClickClosesThem()
    {
        Play("press Credits");
        Assert.True(TitleScreen.instance.creditsScreen.activeSelf);
        Play("click 50 50");
        Assert.False(TitleScreen.instance.creditsScreen.activeSelf);
    }

    [Fact]
    public void QuitEndsTheGame()
    {
        // Run is given Quit followed by a look; the look must print nothing about the camera.
        Program.Run(new StringReader("press Quit\nlook"));
        Assert.True(Program.quit);
        Assert.DoesNotContain("Camera", output.ToString());
    }

    [Fact]
    public void PickingAPeepPutsACopyOffScreenAndAnotherPickCancelsIt()
    {
        Play("type 1", "press GO", "press Peep");
        Peep first = PeepPlacer.instance.currentPeepToPlace;
        Assert.Equal("Intern", first.peepName);
        // The held copy waits at x = -100, off screen, until it is placed.
        Assert.Equal(-100, first.transform.position.x);
        Assert.True(DialogueBar.instance.barRoot.activeSelf);
        Assert.Equal("Intern description", DialogueBar.instance.dialogueImage.sprite.name);
        Assert.False(DialogueBar.instance.portraitImage.gameObject.activeSelf);

        Play("press PeepSpeedChanger");
        // UnityEngine.Object converts to false once destroyed, so this checks that the second pick
        // removed the first copy.
        Assert.False(first);
        Assert.Equal("Speedy", PeepPlacer.instance.currentPeepToPlace.peepName);
    }

    [Fact]
    public void ClickingANodePlacesThePeepAndTheSixthShowsBegin()
    {
        // A click at (3, 1) is off the node, so the peep must still be held.
        Play("type 1", "press GO", "press Peep", "click 3 1");
        Assert.NotNull(PeepPlacer.instance.currentPeepToPlace);

        // Skipping "press Peep" makes the first line "click 2 0", which places the held intern;
        // nine lines in all place five peeps, one short of showing Begin.
        Play(PlaceAll.Skip(1).Take(9).ToArray());
        Node node = NodeNamed("Node 1");
        Assert.Equal("Intern", node.peep.peepName);
        Assert.Equal(new Vector3(2, 0.5f, 0), node.peep.transform.position);
        Assert.DoesNotContain(Object.FindObjectsOfType<Button>(), b => b.name == "Peep");
        Assert.False(PeepPlacer.instance.beginGameButton.activeSelf);

        Play("press PeepWipesOutAndCoolsDown", "click 12 0");
        Assert.True(PeepPlacer.instance.beginGameButton.activeSelf);
    }

    [Fact]
    public void BeginStartsPacketsFromTheStart()
    {
        Begin();
        Assert.True(MojoProgress.instance.root.activeSelf);
        Assert.False(PeepPlacer.instance.peepPlacementSidebarUI.gameObject.activeSelf);
        Assert.True(NodeNamed("Start").GetFirstNeighbourConnection().activeLine.activeSelf);

        // After 1.2 s there is one packet, which has left Start and is heading to Node 1.
        Play("wait 1.2");
        Packet packet = Object.FindObjectsOfType<Packet>().Single();
        Assert.Equal(NodeNamed("Start"), packet.lastNodeVisited);
        Assert.Equal(NodeNamed("Node 1"), packet.destination);
    }

    [Fact]
    public void MojoFillsTheBarUntilVictoryThenAClickReloadsTheTitle()
    {
        Begin();
        Play("wait 10");
        // After ten seconds the bar is partly filled and no packet has reached x = 14.
        Assert.InRange(MojoProgress.instance.fill.fillAmount, 0.1f, 0.9f);
        Assert.False(VictoryScreen.instance.victoryRoot.activeSelf);
        Assert.DoesNotContain(Object.FindObjectsOfType<Packet>(), p => p.transform.position.x == 14);

        // Thirty more seconds reach victory, and the transition sound must play exactly once.
        string played = Play("wait 30");
        Assert.True(VictoryScreen.instance.victoryRoot.activeSelf);
        Assert.Equal(1, MojoProgress.instance.fill.fillAmount);
        Assert.Equal(1, Count(played, "sound: musictrans"));
        Assert.False(MusicController.instance.introSource.isPlaying);

        // "wait 0" runs one more frame so the reload takes effect.
        Play("click 0 0", "wait 0");
        Assert.True(TitleScreen.instance.screenRoot.activeSelf);
    }

    [Fact]
    public void EachPeepKindActsOnAPassingPacket()
    {
        Begin();
        // After 3.5 s the front packet carries 2 in each of mojo, heat and speed.
        Play("wait 3.5");
        Assert.Equal((2, 2, 2f), (Lead().mojo, Lead().heat, Lead().speed));

        Play("wait 1");
        // The copy is not copied again.
        Assert.Equal(2, Object.FindObjectsOfType<Packet>().Count(p => p.transform.position.x > 6));

        Play("wait 0.75");
        // Speed doubles from 2 to 4.
        Assert.Equal(4, Lead().speed);

        Play("wait 0.5");
        Assert.Equal(3, Lead().mojo);
        Assert.Equal(2, NodeNamed("Node 6").heat);
        Assert.NotEmpty(Object.FindObjectsOfType<Lifetime>());
    }

    [Fact]
    public void HeatBurnsPeepsOutOnceAndTheWipeOutCoolsTheOthers()
    {
        Play("type 1", "press GO");
        Play(PlaceAll);
        Node intern = NodeNamed("Node 1");
        Node cooler = NodeNamed("Node 6");
        output.GetStringBuilder().Clear();
        // Nine heat leaves the peep in place; the two further single steps must remove it.
        intern.AddHeat(9);
        Assert.NotNull(intern.peep);
        intern.AddHeat(1);
        intern.AddHeat(1);
        Assert.Null(intern.peep);
        // Once: the peep's own fizzle and the fizzle effect.
        Assert.Equal(2, Count(output.ToString(), "fizzle"));

        // Heats are compared in the order FindObjectsOfType returns nodes, so the expected array
        // follows that order.
        NodeNamed("Node 2").heat = 7;
        NodeNamed("Start").heat = 5;
        NodeNamed("End").heat = 5;
        cooler.AddHeat(10);
        Assert.Equal(new[] { 5, 9, 6, 0, 0, 0, 10, 5 }, Object.FindObjectsOfType<Node>().Select(n => n.heat));
        // The cooler's own peep must not fizzle when it spreads its heat.
        Assert.DoesNotContain("Cooler fizzle", output.ToString());
    }

    [Fact]
    public void DialogueHidesAfterItsSecondsAndAnEffectSpinsThenGoes()
    {
        // The bar reopens on the second pick at 2 s; it is still up 2 s later and gone 1.5 s after
        // that.
        Play("type 1", "press GO", "press Peep", "wait 2", "press PeepSpeedChanger", "wait 2");
        Assert.True(DialogueBar.instance.barRoot.activeSelf);
        Play("wait 1.5");
        Assert.False(DialogueBar.instance.barRoot.activeSelf);

        Play(PlaceAll);
        NodeNamed("Node 6").AddHeat(10);
        Lifetime effect = Object.FindObjectOfType<Lifetime>();
        // The effect appears at the cooler's node, x = 12.
        Assert.Equal(12, effect.transform.position.x);
        Play("wait 0.5");
        // Half a second in, the effect has turned about a quarter circle.
        Assert.InRange(effect.transform.eulerAngles.z, 80, 100);
        Play("wait 0.6");
        // After 1.1 s in total the effect has been destroyed.
        Assert.False(effect);
    }

    [Fact]
    public void APacketIsNeverSentStraightBack()
    {
        Play("type 2", "press GO");
        // Every placing click goes to the same point (6, 4).
        Play(PlaceAll.Select(line => line.StartsWith("click") ? "click 6 4" : line).ToArray());
        Play("press Begin");
        // Each packet's list records a destination only when it changes, so repeated frames
        // collapse into one entry.
        Dictionary<Packet, List<Node>> trips = new Dictionary<Packet, List<Node>>();
        for (int frame = 0; frame < 600; frame++)
        {
            Play("wait 0");
            foreach (Packet p in Object.FindObjectsOfType<Packet>())
            {
                List<Node> trip = trips.TryGetValue(p, out List<Node> t) ? t : trips[p] = new List<Node>();
                if (trip.LastOrDefault() != p.destination)
                {
                    trip.Add(p.destination);
                }
            }
        }
        // At least one packet must have had four destinations, so the A-B-A check below covers
        // real routes.
        Assert.Contains(trips.Values, trip => trip.Count == 4);
        foreach (List<Node> trip in trips.Values)
        {
            for (int i = 2; i < trip.Count; i++)
            {
                // Two destinations apart must differ: a packet never goes back to the node it just
                // left.
                Assert.NotEqual(trip[i - 2], trip[i]);
            }
        }
    }
}
