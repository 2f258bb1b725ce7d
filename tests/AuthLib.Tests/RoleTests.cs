/*
 * Exercises the role management page and the add-role dialog. Both use MudBlazor selects whose
 * lists render through a popover provider, so each render puts a MudPopoverProvider before the
 * component. Snacks gives the snackbar messages in the order they were shown, to check the page's
 * feedback.
 */
using AuthModule.Components.Pages.Roles;
using AuthModule.Components.Pages.Roles.Components;
using Bunit;
using Bunit.Rendering;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using MudBlazor;

namespace AuthLib.Tests;

public class RoleTests : PageTest
{
    private string?[] Snacks => Services.GetRequiredService<ISnackbar>().ShownSnackbars.Select(s => s.Message).ToArray();

    private IRenderedComponent<ContainerFragment> RenderWithPopovers<TComponent>() where TComponent : IComponent =>
        Render(b =>
        {
            b.OpenComponent<MudPopoverProvider>(0);
            b.CloseComponent();
            b.OpenComponent<TComponent>(1);
            b.CloseComponent();
        });

    /// <summary>Opens the select and gives the items that it lists.</summary>
    private static List<AngleSharp.Dom.IElement> OpenSelect(IRenderedComponent<ContainerFragment> view)
    {
        view.Find("div.mud-input-control").MouseDown();
        // The items appear only after the render that the mouse-down triggers, so finding them at
        // once could return none.
        view.WaitForState(() => view.FindAll("div.mud-list-item").Count > 0);
        return view.FindAll("div.mud-list-item").ToList();
    }

    private static void Choose(IRenderedComponent<ContainerFragment> view, string item) =>
        OpenSelect(view).Single(i => i.TextContent.Trim() == item).Click();

    [Fact]
    public async Task ManageUserRole_RemovesAndAddsRoles()
    {
        var user = await SignUp("ann@x.io");
        var page = RenderWithPopovers<ManageUserRole>();
        // Registration gives the new user the User role, so the page's one badge shows it.
        page.WaitForAssertion(() => Assert.Equal("User", page.Find(".badge label").TextContent));

        page.Find(".badge button").Click();
        page.WaitForAssertion(() => Assert.Empty(page.FindAll(".badge")));
        Assert.Empty(user.Roles);

        Choose(page, "Admin");
        page.Find("button.btn").Click();
        page.WaitForAssertion(() => Assert.Equal("Admin", page.Find(".badge label").TextContent));
        Assert.Equal(["Admin"], user.Roles);
        // One snackbar for each successful call, the removal's before the addition's.
        Assert.Equal(["تم الإزالة", "تم الإضافة"], Snacks);
    }

    [Fact]
    public async Task ManageUserRole_ShowsTheErrorSnackbarWhenACallFails()
    {
        await SignUp("ann@x.io");
        var page = RenderWithPopovers<ManageUserRole>();
        page.WaitForAssertion(() => Assert.Single(page.FindAll(".badge")));

        page.Find("button.btn").Click();

        page.WaitForAssertion(() => Assert.Equal(["تعذر الإضافة"], Snacks));
        Assert.Single(page.FindAll(".badge"));
    }

    [Fact]
    public async Task AddRoleDialog_AppendsTheChosenRole_AndCancelCloses()
    {
        var roles = new List<string> { "Admin", "User" };
        var view = RenderWithPopovers<MudDialogProvider>();
        var dialogs = Services.GetRequiredService<IDialogService>();
        // The dialog is shown through the renderer's dispatcher and gets the test's own list, so
        // what it appends can be seen in roles.
        await view.InvokeAsync(() => dialogs.ShowAsync<AddRoleDialog>("Add Role", new DialogParameters { ["Roles"] = roles }));

        var items = OpenSelect(view);
        Assert.Equal(["Admin", "User"], items.Select(i => i.TextContent.Trim()));
        items[1].Click();
        view.FindAll("button").Single(b => b.TextContent.Trim() == "Add Role").Click();
        // Appending does not skip a role already listed, so User appears twice.
        Assert.Equal(["Admin", "User", "User"], roles);

        view.FindAll("button").Single(b => b.TextContent.Trim() == "Cancel").Click();
        view.WaitForAssertion(() => Assert.Empty(view.FindAll(".mud-dialog")));
    }
}
