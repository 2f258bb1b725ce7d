using Auth.Contracts.DTOs.Auth;
using AuthModule.Components.Pages.Auths.ChangePassword;
using Bunit;

namespace AuthLib.Tests;

public class PasswordTests : PageTest
{
    private static IRenderedComponent<ForgotPassword> Ask(IRenderedComponent<ForgotPassword> page, string email)
    {
        page.Find("#email").Change(email);
        page.Find("button").Click();
        return page;
    }

    private static void Reset(IRenderedComponent<ResetPassword> page, string email)
    {
        page.Find("#email").Change(email);
        page.Find("#password").Change("pw2");
        page.Find("form").Submit();
    }

    [Fact]
    public async Task ForgotPassword_MailsAResetLink_OnlyForARegisteredEmail()
    {
        var user = await SignUp("ann@x.io", signIn: false);
        var page = Render<ForgotPassword>();

        Ask(page, "nobody@x.io").WaitForAssertion(() => Assert.Equal("Error.", page.Find("p").TextContent));
        Ask(page, "ann@x.io").WaitForAssertion(() => Assert.Equal("Email Sent.", page.Find("p").TextContent));
        Assert.NotNull(Mailed(user, "reset"));
    }

    [Fact]
    public async Task ResetPassword_SetsTheNewPassword()
    {
        var user = await SignUp("ann@x.io", signIn: false);
        await Users.RequestResetPassword("ann@x.io");
        var page = Render<ResetPassword>(p => p.Add(x => x.Token, Mailed(user, "reset")));

        Reset(page, "ann@x.io");

        page.WaitForAssertion(() => Assert.Equal("Password reset successful.", page.Find("p").TextContent));
        Assert.True(await Users.Login(new TokenRequestModel { Email = "ann@x.io", Password = "pw2" }));
        // The old password no longer verifies, because the reset replaced the stored hash.
        Assert.False(await Users.Login(new TokenRequestModel { Email = "ann@x.io", Password = "pw1" }));
    }

    [Fact]
    public async Task ResetPassword_RefusesAWrongTokenOrEmail()
    {
        var user = await SignUp("ann@x.io", signIn: false);
        await SignUp("bob@x.io", signIn: false);
        await Users.RequestResetPassword("ann@x.io");
        var page = Render<ResetPassword>(p => p.Add(x => x.Token, "WRONG"));

        Reset(page, "ann@x.io");
        page.WaitForAssertion(() => Assert.Equal("Error, Try Again later", page.Find("p").TextContent));

        page.Render(p => p.Add(x => x.Token, Mailed(user, "reset")));
        Reset(page, "bob@x.io");
        page.WaitForAssertion(() => Assert.Equal("Error, Try Again later", page.Find("p").TextContent));
        Assert.True(await Users.Login(new TokenRequestModel { Email = "ann@x.io", Password = "pw1" }));
    }
}
