/*
 * Tests for the title scene, built on Play, which gives each test a fresh engine and its own
 * preferences file. Each test runs commands such as "run" and "press", then checks the mission
 * list, the details panel, the loading screen, saved progress and the options dialog. Where a test
 * needs stored progress, it writes PlayerPrefs first and then loads Title again so the scene reads
 * the new values.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The Title scene: jobs 1 to 5 and the options on the title.</summary>
public class TitleTests : Play
{
    /// <summary>
    /// Single throws when no entry or more than one entry has this name label, so a missing or
    /// duplicated mission fails the test.
    /// </summary>
    static MissionSelection Entry(string name)
    {
        return Object.FindObjectsOfType(typeof(MissionSelection)).Cast<MissionSelection>().Single(m => m.nameText.text == name);
    }

    [Fact]
    public void TitleScreenReportsTheTitleEvent()
    {
        Do("run 0.1");
        Assert.Contains("Analytics event 'Title Screen': release_number=1", Log);
    }

    [Fact]
    public void MissionListShowsEveryMissionWithStarsAndLocks()
    {
        // Play's constructor has already loaded Title, so the star count only shows after Title is
        // loaded again.
        PlayerPrefs.SetInt("m1_stars", 2);
        Engine.LoadScene("Title");
        Do("run 0.1");
        Assert.Equal(2, Object.FindObjectsOfType(typeof(MissionSelection)).Length);
        MissionSelection first = Entry("First Contact"), second = Entry("Exterminatus");
        // With 2 of 3 stars earned, the first two stars are white and the third is gray.
        Assert.Equal(new[] { Color.white, Color.white, Color.gray }, first.stars.Select(s => s.color));
        Assert.True(first.stars.All(s => s.gameObject.activeSelf));
        Assert.False(first.lockIcon.gameObject.activeSelf);
        Assert.Equal("Exterminatus", second.image.sprite.name);
        Assert.True(second.lockIcon.gameObject.activeSelf);
        Assert.DoesNotContain(second.stars, s => s.gameObject.activeSelf);
        Assert.Equal(Color.gray, second.nameText.color);
    }

    [Fact]
    public void ChoosingALockedMissionShowsTheLockNoticeAndADisabledBegin()
    {
        MissionDetails details = One<MissionDetails>();
        CanvasGroup panel = One<MissionPanel>().GetComponent<CanvasGroup>();
        Do("run 0.1", "press Exterminatus", "run 0.5");
        Assert.Equal("Exterminatus", details.missionName.text);
        Assert.Equal("You have not unlocked this mission.", details.description.text);
        Assert.Equal("Win with three stars", details.reward.text);
        Assert.False(details.button.interactable);
        Assert.True(details.lockIcon.gameObject.activeSelf);
        // These checks use ranges, not exact alpha values, because half a second of play only
        // brings the panels into these bands.
        Assert.InRange(details.GetComponent<CanvasGroup>().alpha, 0.3f, 0.7f);
        Assert.InRange(panel.alpha, 0.5f, 1f);

        Do("press First Contact");
        Assert.Equal("Raiders are coming. Build ion cannons and hold the line.", details.description.text);
        Assert.Equal("Win the mission", details.reward.text);
        Assert.True(details.button.interactable);
        Assert.False(details.lockIcon.gameObject.activeSelf);
    }

    [Fact]
    public void BeginShowsLoadingThenLoadsTheMissionScene()
    {
        // Pressing Begin on a locked mission keeps level 0 loaded even after two seconds.
        Do("run 0.1", "press Exterminatus", "press Begin", "run 2");
        Assert.Equal(0, Application.loadedLevel);

        Do("press First Contact", "press Begin", "run 0.6");
        LoadingLevel loading = One<LoadingLevel>();
        // After 0.6 seconds the loading text shows a single dot.
        Assert.Equal("Loading .", loading.text.text);
        Assert.True(loading.GetComponent<CanvasGroup>().alpha >= 1);
        Do("run 1");
        Assert.Equal(1, Application.loadedLevel);
        Assert.Equal("First Contact", One<Mission>().name);
    }

    [Fact]
    public void ProgressIsReadFromTheSavedFile()
    {
        // Saved progress is written straight into the preferences file, one key=value per line,
        // and Reload reads it before Title is loaded again.
        File.WriteAllLines(PlayerPrefs.Path, new[] { "m1_stars=3", "m2_unlocked=1", "m1_win_complete=1", "tech_overclocking=1", "helpseen_welcome=1" });
        PlayerPrefs.Reload();
        Engine.LoadScene("Title");
        Do("run 0.1", "press First Contact");
        Assert.Equal("Win with the Colony Dome standing", One<MissionDetails>().reward.text);
        Assert.True(Player.Instance.GetProgress("m2").unlocked);
        Assert.Equal(3, Player.Instance.GetProgress("m1").bestStars);

        Do("press Begin", "run 2");
        Assert.Contains(Player.Instance.startingTechs, t => t.itemName == "Overclocking");
        // The welcome help is marked as seen, so the first help event expected in the mission is
        // "ion".
        Assert.Equal("ion", One<HelpDialog>().HelpEvent.id);
    }

    [Fact]
    public void OptionsOnTheTitleResetAllProgress()
    {
        PlayerPrefs.SetInt("m2_unlocked", 1);
        Engine.LoadScene("Title");
        Do("run 0.1", "press Options");
        Assert.True(One<OptionsDialog>() != null);
        Do("press Close");
        Assert.True(One<OptionsDialog>() == null);

        // Title is loaded again so the reset starts with Exterminatus still unlocked.
        Engine.LoadScene("Title");
        Do("run 0.1", "press Options", "press Reset Progress", "run 0.1");
        // Reset Progress clears the stored key and the in-memory progress, and the Exterminatus
        // entry shows its lock again.
        Assert.False(PlayerPrefs.HasKey("m2_unlocked"));
        Assert.False(Player.Instance.GetProgress("m2").unlocked);
        Assert.True(Entry("Exterminatus").lockIcon.gameObject.activeSelf);
    }
}
