using AuthModule.Components.Pages.Auths;
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.Extensions.DependencyInjection;

namespace AuthLib.Tests;

public class SignInTests : PageTest
{
    private static void Fill(IRenderedComponent<SignIn> page, string email, string password)
    {
        page.Find("#email").Change(email);
        page.Find("#Password").Change(password);
        page.Find("form").Submit();
    }

    [Fact]
    public async Task SignIn_HoldsTheTokensClaims_AndGoesHome()
    {
        var user = await SignUp("ann@x.io", signIn: false);
        // Starts at /SignIn, so a test can tell a navigation away from staying.
        Open("/SignIn");
        var page = Render<SignIn>();

        Fill(page, "ann@x.io", "pw1");

        page.WaitForAssertion(() => Assert.Equal("http://localhost/", Uri));
        var state = await Services.GetRequiredService<AuthenticationStateProvider>().GetAuthenticationStateAsync();
        Assert.Equal(user.Id, state.User.FindFirst("id")?.Value);
    }

    [Fact]
    public async Task SignIn_RefusesAWrongPassword_AndEmptyFieldsBeforeAnyCall()
    {
        await SignUp("ann@x.io", signIn: false);
        Open("/SignIn");
        var page = Render<SignIn>();

        // The Required attributes on TokenRequestModel stop an empty submit, so no call is made
        // and the error paragraph stays empty.
        page.Find("form").Submit();
        Assert.Contains("The Email field is required.", page.Find(".validation-errors").TextContent);
        Assert.Empty(page.Find("p.text-red-500").TextContent);

        Fill(page, "ann@x.io", "wrong");
        page.WaitForAssertion(() => Assert.Equal("Wrong Email or Password.", page.Find("p.text-red-500").TextContent));
        Assert.Equal("http://localhost/SignIn", Uri);
    }

    [Fact]
    public void SignIn_LinksToForgotPassword()
    {
        var link = Render<SignIn>().Find("a");

        Assert.Equal("/ForgotPassword", link.GetAttribute("href"));
        Assert.Equal("Forgot Password?", link.TextContent);
    }

    [Fact]
    public async Task ConfirmLink_ConfirmsTheEmailOnSignIn_AndShowsEmailConfirmed()
    {
        var user = await SignUp("ann@x.io", signIn: false);
        var page = Render<SignIn>(p => p.Add(x => x.Token, Mailed(user, "confirm")));

        Fill(page, "ann@x.io", "pw1");

        page.WaitForAssertion(() => Assert.Equal("http://localhost/email-confirmed", Uri));
        Assert.True(user.EmailConfirmed);
        // Navigating does not render the target page, so ConfirmAccount is rendered on its own to
        // check its heading.
        Assert.Equal("Email Confirmed", Render<ConfirmAccount>().Find("h1").TextContent);
    }

    [Fact]
    public async Task ConfirmLink_WithAWrongToken_ShowsTheError()
    {
        var user = await SignUp("ann@x.io", signIn: false);
        var page = Render<SignIn>(p => p.Add(x => x.Token, "WRONG"));

        Fill(page, "ann@x.io", "pw1");

        page.WaitForAssertion(() => Assert.Equal("Error, confirming email. try again later.", page.Find("p.text-red-500").TextContent));
        Assert.False(user.EmailConfirmed);
    }
}
