/*
 * Exercises the sign-up and resend pages as rendered components, filling fields by id, submitting,
 * then waiting on the redirect target, on-page messages and the store and mail state exposed by
 * the shared test base.
 */
using AuthModule.Components.Pages.Auths;
using Bunit;

namespace AuthLib.Tests;

public class SignUpTests : PageTest
{
    /// <summary>
    /// Only the email varies between calls, so tests can reuse or collide on an address; the form
    /// is submitted after every field is changed.
    /// </summary>
    private static void Fill(IRenderedComponent<SignUp> page, string email)
    {
        page.Find("#full-name").Change("Ann Lee");
        page.Find("#email").Change(email);
        page.Find("#Password").Change("pw1");
        page.Find("form").Submit();
    }

    [Fact]
    public void SignUp_MakesTheAccount_MailsTheLink_AndGoesToSignIn()
    {
        var page = Render<SignUp>();

        Fill(page, "ann@x.io");

        // Retried until it passes, because navigation follows asynchronous work after submit.
        page.WaitForAssertion(() => Assert.Equal("http://localhost/SignIn", Uri));
        var user = Store.FindByEmail("ann@x.io")!;
        Assert.Equal("Ann Lee", user.Name);
        Assert.NotNull(Mailed(user, "confirm"));
    }

    [Fact]
    public async Task SignUp_ShowsTheApisMessageForATakenEmail()
    {
        await SignUp("ann@x.io", signIn: false);
        var page = Render<SignUp>();

        Fill(page, "ann@x.io");

        page.WaitForAssertion(() => Assert.Equal("Email is already registered.", page.Find("p.text-red-500").TextContent));
        // The seeded account stays the only user, so the duplicate attempt stored nothing.
        Assert.Single(Store.Users);
    }

    [Fact]
    public async Task SignUp_SendsASignedInVisitorHome()
    {
        await SignUp("ann@x.io");
        Open("/signUp");

        Render<SignUp>().WaitForAssertion(() => Assert.Equal("http://localhost/", Uri));
    }

    [Fact]
    public async Task Resend_MailsANewLink_OnlyToASignedInUser()
    {
        var page = Render<Resend>();
        page.Find("button").Click();
        page.WaitForAssertion(() => Assert.Equal("Error.", page.Find("p.font-bold").TextContent));

        var user = await SignUp("ann@x.io");
        page.Find("button").Click();

        page.WaitForAssertion(() => Assert.Equal("Email Sent.", page.Find("p.font-bold").TextContent));
        // Two tokens: one from the sign-up itself, one from the second click on the same rendered
        // page.
        Assert.Equal(2, Store.Tokens.Values.Count(token => token == (user.Id, "confirm")));
    }
}
