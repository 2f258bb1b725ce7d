using AuthModule.Components.Pages.Auths.ChangePhoneNumber;
using Bunit;

namespace AuthLib.Tests;

public class PhoneTests : PageTest
{
    private static void Submit(IRenderedComponent<UpdatePhone> page)
    {
        page.Find("input").Change("+15550001");
        page.Find("button").Click();
    }

    [Fact]
    public async Task UpdatePhone_TextsALinkForTheNumber_AndGoesToProfile()
    {
        var user = await SignUp("ann@x.io");
        var page = Render<UpdatePhone>();

        Submit(page);

        page.WaitForAssertion(() => Assert.Equal("http://localhost/profile", Uri));
        // The token's purpose embeds the number, phone:+15550001, so a token confirms only the
        // number it was texted for.
        Assert.NotNull(Mailed(user, "phone:+15550001"));
    }

    [Fact]
    public void UpdatePhone_WithoutASignIn_ShowsTheError()
    {
        var page = Render<UpdatePhone>();

        Submit(page);

        // With no sign-in no Bearer token is sent, so RequireAuthorization refuses the call and
        // the page shows its error.
        page.WaitForAssertion(() => Assert.Equal("Error updating Phone Number.", page.Find("p").TextContent));
    }

    [Fact]
    public async Task PhoneLink_ChangesTheNumber_OnlyWithItsToken()
    {
        var user = await SignUp("ann@x.io");
        await Users.SendPhoneNumberToken("+15550001");
        IRenderedComponent<PhoneNumberConfirmed> Visit(string token) =>
            Render<PhoneNumberConfirmed>(p => p.Add(x => x.PhoneNumber, "+15550001").Add(x => x.Token, token));

        var wrong = Visit("WRONG");
        wrong.WaitForAssertion(() => Assert.Equal("Server Error or Token Expired.", wrong.Find("h1").TextContent));
        // Still the empty default of StubUser, as the wrong token changed nothing.
        Assert.Empty(user.PhoneNumber);

        var right = Visit(Mailed(user, "phone:+15550001"));
        right.WaitForAssertion(() => Assert.Equal("Phone Number Changed to +15550001 Successfully.", right.Find("h1").TextContent));
        Assert.Equal("+15550001", user.PhoneNumber);
    }
}
