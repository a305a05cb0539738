/*
 * Checks the donation menu and the rewarded-ad offer. The donation test launches against the
 * static MenuScene.DonationAddress and reads both the ad-free share shown and
 * AdController.ChanceToShowAd. A 50% share gives a chance of 0.5 and 0% gives 1. The ad test
 * forces or blocks the offer by setting ChanceToShowAd directly. It checks that watching doubles
 * the hunt's gold and adds meat, and that a reward already raised is not offered again.
 */
using UnityEngine;
using Xunit;

public class DonationAndAdTests
{
    [Fact]
    public void TheDonationMenuShowsTheAddressAndTheShareAdFreeFromItsBalanceAndCopiesTheAddress()
    {
        using var player = new Player();
        player.ReadMenuTutorial();
        player.Launch();
        // Opened before the balance arrives, then again after it.
        player.Do("press DonateBtn", "back", "wait 1");
        // The balance arrives within the one-second wait: the chance drops to 0.5 and
        // DonatedPercent shows 50%.
        Assert.Equal(0.5f, AdController.ChanceToShowAd, 3);
        Assert.Contains("DonatedPercent \"50%\"", player.Screen());

        player.Do("press DonateBtn");
        string screen = player.Screen();
        Assert.Contains("PercentAdFree \"50% ad-free\"", screen);
        Assert.Contains("BtcAddress \"1DragonDonationAddress1111111111\"", screen);
        Assert.DoesNotContain("PlayBtn", screen);
        // Copying plays its sound and puts the address on the clipboard that UniClipboard reads.
        Assert.Contains("sound: address-copied", player.Do("press CopyAddressBtn"));
        Assert.Equal("1DragonDonationAddress1111111111", UniClipboard.GetText());
        player.Do("back");
        Assert.Contains("PlayBtn", player.Screen());

        // DonationAddress is static, so the finally block restores the default address for other
        // tests even when an assertion here fails.
        try
        {
            MenuScene.DonationAddress = "1EmptyDonationAddress22222222222";
            // Each new address is followed by a fresh Launch and wait so its balance is fetched.
            player.Launch();
            player.Do("wait 1", "press DonateBtn");
            Assert.Contains("PercentAdFree \"0% ad-free\"", player.Screen());
            // With nothing donated, no share of the ads is waived and the offer chance is 1.
            Assert.Equal(1f, AdController.ChanceToShowAd, 3);

            MenuScene.DonationAddress = "1UnknownAddress";
            player.Launch();
            // An address with no known balance makes the wait's output contain an ERROR line.
            Assert.Contains("ERROR: ", player.Do("wait 1"));
        }
        finally
        {
            MenuScene.DonationAddress = "1DragonDonationAddress1111111111";
        }
    }

    [Fact]
    public void WatchingTheOfferedAdRaisesTheRewardAndNoOfferShowsAtChanceZero()
    {
        using var player = new Player();
        player.Hatch();
        // The first hunt's achievement adds 10 gold on top of the reward, so the expected total
        // starts 10 higher.
        float gold = PlayerPrefs.GetFloat("goldAmount") + 10;
        player.Find<HuntController>("HuntController").Set("huntingDuration", 1f);
        // A chance of 1 makes an offer follow this hunt.
        AdController.ChanceToShowAd = 1;
        string output = player.Do("press HuntButton", "wait 1.3");
        Assert.Contains("analytics: ad_offer", output);
        string screen = player.Screen();
        Assert.Contains("AdPrompt", screen);
        // The unwatched reward is 22 gold. Watching doubles it to 44, adds two meat and switches
        // the panel to BountifulLands.
        Assert.Contains("RewardGold \"22x\"", screen);
        var meat = player.Find<MeatController>("MeatController");
        int meats = PlayerPrefs.GetInt("meatsPerHunt");

        output = player.Do("press WatchAdBtn");
        Assert.Contains("ads: showing rewardedVideo", output);
        Assert.Contains("analytics: ad_complete", output);
        screen = player.Screen();
        Assert.DoesNotContain("AdPrompt", screen);
        Assert.Contains("BountifulLands", screen);
        Assert.Contains("RewardGold \"44x\"", screen);
        Assert.Contains("RewardMeat \"" + (meats + 2) + "x\"", screen);

        // Relaunched with the raised reward still pending: it is not offered again.
        player.Launch();
        player.Do("wait 1");
        // Set to 1 again after the launch and its wait, so a missing prompt cannot come from a
        // lower chance and must come from the reward already being raised.
        AdController.ChanceToShowAd = 1;
        player.Do("press PlayBtn", "wait 0.3");
        meat = player.Find<MeatController>("MeatController");
        player.Find<HuntController>("HuntController").Set("huntingDuration", 1f).Set("huntCooldown", 0.5f);
        screen = player.Screen();
        Assert.Contains("RewardGold \"44x\"", screen);
        Assert.DoesNotContain("AdPrompt", screen);

        player.Do("press WithdrawBtn");
        // Withdrawing pays 44 on top of the 10 from the achievement, and the two extra meats reach
        // the new MeatController.
        Assert.Equal(gold + 44, PlayerPrefs.GetFloat("goldAmount"));
        Assert.Equal(meats + 2, meat.GetCurrentMeats());

        AdController.ChanceToShowAd = 0;
        // The 0.5 s wait outlasts the 0.5 s cooldown set above, so the hunt can start. At chance 0
        // it ends on the plain reward panel with no ad_offer event.
        output = player.Do("wait 0.5", "press HuntButton", "wait 1.3");
        Assert.Contains("HuntRewardPanel", player.Screen());
        Assert.DoesNotContain("AdPrompt", player.Screen());
        Assert.DoesNotContain("analytics: ad_offer", output);
    }
}
