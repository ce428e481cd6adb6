// Stamina store, diamond store, daily sign-in and the server's diamond reward push, from the start.
extern alias GameServer;
using System.Linq;
using Xunit;

[Collection("game")]
public class StoreAndRewardTests
{
    /// <summary>
    /// Path prefixes for the hub and for the stamina store.
    /// </summary>
    const string Hub = "UIRoot/ShowPlayModelWindow/root/", Stamina = "UIRoot/StaminaStoreWindow/root/lightBG/";
    readonly GameServer::GameServerHost server;
    public StoreAndRewardTests(ServerFixture fixture) { server = fixture.server; }

    GameServer::PlayerRecord Player(GameSession session)
    {
        return server.rules.Players.Single(p => p.ID == session.PlayerId());
    }

    /// <summary>
    /// Starts, opens the stamina store, picks its item, confirms, and returns the dump.
    /// </summary>
    string BuyStamina(GameSession session)
    {
        return session.Play("wait 8", "click " + Hub + "Button_Stamina", "wait 0.5", "click " + Stamina + "mask/list/item",
            "click " + Stamina + "Button_OK", "wait 0.5", "screen");
    }

    [Fact]
    public void BuysStaminaWithDiamonds()
    {
        var session = new GameSession();
        string screen = BuyStamina(session);
        Assert.Contains("content text \"Bought 10 stamina\"", screen);
        // Stamina goes from 30 to 40, and the diamond label matches the server's count of 20.
        Assert.Contains("Button_Stamina/stamina text \"40\"", screen);
        Assert.Contains("Button_DiamondShop/diamond text \"" + Player(session).diamonds + "\"", screen);
        Assert.Equal(20, Player(session).diamonds);
    }

    [Fact]
    public void RefusesStaminaWithoutEnoughDiamonds()
    {
        var session = new GameSession();
        session.Play("wait 8");
        // After the first start the server's count is set to 2, so the purchase on the next start
        // is refused.
        Player(session).diamonds = 2;
        string screen = BuyStamina(session);
        Assert.Contains("content text \"Not enough diamonds\"", screen);
        // Stamina stays at 30 and the diamonds are untouched.
        Assert.Contains("Button_Stamina/stamina text \"30\"", screen);
        Assert.Equal(2, Player(session).diamonds);
    }

    [Fact]
    public void UnpaidDiamondPurchaseChangesNothing()
    {
        var session = new GameSession();
        string screen = session.Play("wait 8", "click " + Hub + "Button_DiamondShop", "wait 0.5",
            "click UIRoot/DiamondStoreWindow/root/lightBG/mask/list/item", "click UIRoot/DiamondStoreWindow/root/lightBG/Button_Buy", "wait 0.5", "screen");
        Assert.Contains("content text \"The purchase was not paid\"", screen);
        Assert.Contains("Button_DiamondShop/diamond text \"25\"", screen);
        Assert.Equal(25, Player(session).diamonds);
        // No message carrying "MC":42 was logged.
        Assert.DoesNotContain("\"MC\":42", session.log.ToString());
    }

    [Fact]
    public void SignsInOnceADay()
    {
        var session = new GameSession();
        string screen = session.Play("wait 8", "screen");
        // The first start shows the sign-in reward of 5, and the server then holds 25 diamonds.
        Assert.Contains("SignInWindow/root/lightBG/diamondNum text \"5\"", screen);
        Assert.Equal(25, Player(session).diamonds);

        // A second start on the same day shows no sign-in window and adds nothing.
        screen = session.Play("wait 8", "screen");
        Assert.DoesNotContain("SignInWindow/root/lightBG/diamondNum", screen);
        Assert.Equal(25, Player(session).diamonds);
    }

    [Fact]
    public void ShowsAndCreditsTheDailyRewardPush()
    {
        var session = new GameSession();
        session.Play("wait 8");
        GameServer::PlayerRecord player = Player(session);
        // With this high score set on the server, the next start shows the diamond reward window
        // marked X10.
        player.highScore = 2000000000;
        string screen = session.Play("wait 8", "screen", "click UIRoot/DiamondRewardsWindow/root/Button_close", "wait 4", "screen");
        // after starts at the last hub dump, which was taken after the reward window was closed.
        string after = screen.Substring(screen.LastIndexOf("[ShowPlayModelWindow]"));
        Assert.Contains("DiamondRewardsWindow/root/all text \"X10\"", screen);
        Assert.DoesNotContain("[DiamondRewardsWindow]", after);
        // Closing the window credits the 10 diamonds: 25 plus 10 gives 35, both on screen and on
        // the server.
        Assert.Contains("Button_DiamondShop/diamond text \"35\"", after);
        Assert.Equal(35, player.diamonds);
    }
}
