using AuthModule.Components.Pages.Auths;
using AuthModule.Components.Pages.Auths.ChangeEmail;
using Bunit;

namespace AuthLib.Tests;

public class ProfileTests : PageTest
{
    [Fact]
    public async Task Profile_ShowsTheUser_AndTheNameDialogOpensAndCloses()
    {
        var user = await SignUp("ann@x.io");
        user.PhoneNumber = "+15550001";
        var page = Render<BasicInfo>();

        page.WaitForAssertion(() => Assert.Equal(["Ann Lee", "ann@x.io", "+15550001", "***********"], page.FindAll("p").Select(p => p.TextContent)));
        Assert.Empty(page.FindAll(".dialog"));

        page.FindAll("button")[0].Click();
        Assert.Equal("Change Name", page.Find(".dialog h3").TextContent);
        page.Find(".dialog button").Click();
        Assert.Empty(page.FindAll(".dialog"));

        // The second opening closes through the primary button instead of the first one.
        page.FindAll("button")[0].Click();
        page.Find(".dialog button.btn-primary").Click();
        Assert.Empty(page.FindAll(".dialog"));
    }

    [Fact]
    public void Profile_SendsAVisitorWithoutASignInToSignIn()
    {
        Render<BasicInfo>().WaitForAssertion(() => Assert.Equal("http://localhost/signin", Uri));
    }

    [Fact]
    public async Task ChangeEmail_ChangesTheSignedInUsersEmail_AndGoesToProfile()
    {
        var user = await SignUp("ann@x.io");
        var page = Render<ChangeEmail>();

        page.Find("input").Change("ann@y.io");
        page.Find("button").Click();

        page.WaitForAssertion(() => Assert.Equal("http://localhost/profile", Uri));
        Assert.Equal("ann@y.io", user.Email);
    }

    [Fact]
    public void ChangeEmail_WithoutASignIn_ShowsAnError()
    {
        var page = Render<ChangeEmail>();

        page.Find("input").Change("ann@y.io");
        page.Find("button").Click();

        page.WaitForAssertion(() => Assert.Equal("Error changing Email.", page.Find("p").TextContent));
    }
}
