/*
 * Boots the game through Program.Boot against a globalvars.txt written into the test's server
 * folder, then checks what the launch set: the platform, the HD flag, the special event, the
 * encrypted settings cache, PlayerPrefs, and the Facebook and Chartboost start-up. Relaunch quits
 * and resets the host within one test, so a later Boot meets whatever the earlier launch left in
 * the data folder. That is how the cache, the version check and the beta bonus are followed across
 * launches.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class BootTest : GameTest
{
	/// <summary>
	/// Key used to decrypt globalvars.sav below; it must equal the key the game encrypts with, or
	/// the decrypted text lacks the event name.
	/// </summary>
	const string Passphrase = "CIPHER_PASSPHRASE_PLACEHOLDER";

	/// <summary>
	/// The version is written with the invariant culture, so the JSON holds 2.0 and not 2,0 on a
	/// comma-decimal locale; the event name fills both event fields.
	/// </summary>
	void Serve(string eventName, string endDate, float version = 2.0f)
	{
		Host.serverFolder = Path.Combine(dataPath, "server");
		Directory.CreateDirectory(Host.serverFolder);
		File.WriteAllText(Path.Combine(Host.serverFolder, "globalvars.txt"),
			"{\"version\": " + version.ToString(System.Globalization.CultureInfo.InvariantCulture) + ", \"CurrentSpecialEvent\": \"" + eventName + "\", \"GekkoEventOn\": \"" + eventName + "\", \"GekkoEventEndDate\": \"" + endDate + "\"}");
	}

	static void Relaunch()
	{
		Host.Quit();
		Host.Reset();
	}

	/// <summary>
	/// Captures console output while run executes, and puts the old writer back even when the
	/// assertion throws.
	/// </summary>
	static string Log(Func<bool> run)
	{
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		try {
			Assert.True(run());
		} finally {
			Console.SetOut(console);
		}
		return log.ToString();
	}

	[Fact]
	public void OnlineBootCachesTheSettingsAndASecondOfflineLaunchReadsThem()
	{
		Serve("Winter", "2099-01-01");
		// A size of 1536 gives the 2x platform and HD, while the 1080 launch below gives 1x and no
		// HD.
		Assert.True(Program.Boot(1536));

		Assert.Equal("2x", tk2dSystem.CurrentPlatform);
		Assert.True(SceneLoader.isHD);
		Assert.Equal("Winter", SceneLoader.gekkoEventOn);
		Assert.Equal("Winter", SceneLoader.currentSpecialEvent);
		string cache = File.ReadAllText(Path.Combine(dataPath, "globalvars.sav"));
		Assert.DoesNotContain("Winter", cache);
		Assert.Contains("\"Winter\"", StringCipher.Decrypt(cache, Passphrase));
		Assert.Equal(2.0f, PlayerPrefs.GetFloat("version"));
		Assert.Equal(0, PlayerPrefs.GetInt("BetaBonus"));
		Assert.Equal(1, FB.installsPublished);
		Assert.True(Chartboost.CBBinding.initialized);
		Assert.True(AudioManager.instance != null);

		Relaunch();
		// With no server folder this launch is offline, so the log has to show that the cached
		// settings were read.
		Host.serverFolder = null;
		string log = Log(() => Program.Boot(1080));
		Assert.Contains("data found", log);
		Assert.DoesNotContain("default variables", log);
		Assert.Equal("1x", tk2dSystem.CurrentPlatform);
		Assert.False(SceneLoader.isHD);
		// The count is still 1, so the second launch published no second install.
		Assert.Equal(1, FB.installsPublished);
		Assert.Equal(1, PlayerPrefs.GetInt("FirstTimeRunning"));
		Assert.Equal(0, PlayerPrefs.GetInt("BetaBonus"));
	}

	[Fact]
	public void FirstLaunchWithASaveFileGivesTheBetaBonusOnce()
	{
		File.WriteAllText(Path.Combine(dataPath, DataLogManager.SaveFileName), "distance=3");
		Assert.Contains("default variables", Log(() => Program.Boot(1080)));
		Assert.Equal(1, PlayerPrefs.GetInt("BetaBonus"));

		Relaunch();
		// With the save file gone the bonus stays at 1: it is neither taken back nor given again.
		File.Delete(Path.Combine(dataPath, DataLogManager.SaveFileName));
		Assert.True(Program.Boot(1080));
		Assert.Equal(1, PlayerPrefs.GetInt("BetaBonus"));
	}

	[Theory]
	[InlineData("Winter", "2099-01-01", "Winter")]
	[InlineData("Summer", "2099-01-01", "no")]
	[InlineData("Winter", "2000-01-01", "no")]
	public void SpecialEventNeedsASupportedNameAndAFutureEndDate(string eventName, string endDate, string expected)
	{
		Serve(eventName, endDate);
		Assert.True(Program.Boot(1080));
		Assert.Equal(expected, SceneLoader.gekkoEventOn);
	}

	[Fact]
	public void FailedOrVersionlessDownloadBootsOnTheDefaultsOrTheCache()
	{
		Serve("Winter", "2099-01-01");
		// Deleting the file makes the download fail, so the launch falls back to the defaults,
		// which have no event.
		File.Delete(Path.Combine(Host.serverFolder, "globalvars.txt"));
		Assert.True(Program.Boot(1080));
		Assert.Equal("no", SceneLoader.gekkoEventOn);

		Relaunch();
		Serve("Winter", "2099-01-01");
		Assert.True(Program.Boot(1080));

		Relaunch();
		// A reply with no version leaves the Winter settings cached by the previous launch in
		// force.
		File.WriteAllText(Path.Combine(Host.serverFolder, "globalvars.txt"), "{\"GekkoEventOn\": \"Halloween\"}");
		Assert.True(Program.Boot(1080));
		Assert.Equal("Winter", SceneLoader.gekkoEventOn);
	}

	[Fact]
	public void SameVersionReadsTheCacheAndANewerOneReplacesIt()
	{
		Serve("Winter", "2099-01-01");
		Assert.True(Program.Boot(1080));

		Relaunch();
		Serve("Halloween", "2099-01-01");
		Assert.True(Program.Boot(1080));
		Assert.Equal("Winter", SceneLoader.gekkoEventOn);

		Relaunch();
		Serve("Halloween", "2099-01-01", 3.0f);
		Assert.True(Program.Boot(1080));
		Assert.Equal("Halloween", SceneLoader.gekkoEventOn);
		Assert.Equal(3.0f, PlayerPrefs.GetFloat("version"));
	}
}
