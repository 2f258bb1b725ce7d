/*
 * Profile page served at both /user/basic-info and /profile that loads the signed-in user's record
 * and lists name, email, phone number and a masked password, each with a Change button. On
 * initialization the "id" claim from the cascaded authentication state selects which user the
 * UserAPIConsumer fetches, or the browser is sent to /signin when that claim is absent. Each
 * Change button flips a private show flag. The name flag is the one passed to the Dialog component
 * at the top of the tree, whose cancel and submit callbacks flip it back.
 */
using Auth.Contracts.DTOs.Users;
using AuthModule.Services;
using LayoutLib.Components;
using LayoutLib.Components.CommonComponents;
using MudBlazor;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace AuthModule.Components.Pages.Auths;

[Route("/user/basic-info")]
[Route("/profile")]
public class BasicInfo : ComponentBase
{
    [Inject] NavigationManager nav { get; set; } = null!;
    [Inject] UserAPIConsumer userAPIConsumer { get; set; } = null!;
    /// <summary>
    /// Starts as an empty UserVM so the first render, which can run before the awaited fetch in
    /// OnInitializedAsync completes, has an object to read. It is replaced once GetUser returns.
    /// </summary>
    private UserVM user = new UserVM();

    /// <summary>
    /// Dialog visibility flags. Each starts closed and is changed only by its own Toggle method.
    /// </summary>
    private bool showNameDialog = false;
    private bool showEmailDialog = false;
    private bool showPhoneNumberDialog = false;
    private bool showPasswordDialog = false;

    // Authentication State Task
    [CascadingParameter]
    public Task<AuthenticationState>? authStateTask { get; set; }

    /// <summary>
    /// Hand-built render tree. Sequence numbers are fixed per call site so Blazor's diffing can
    /// match elements across renders, and they must stay unique and stable within this method if
    /// rows are added or moved.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Name dialog
        builder.OpenComponent<Dialog>(0);
        builder.AddComponentParameter(1, "ShowDialog", showNameDialog);
        builder.AddComponentParameter(2, "OnCancel", EventCallback.Factory.Create(this, ToggleNameDialog));
        builder.AddComponentParameter(3, "OnSubmit", EventCallback.Factory.Create(this, ChangeName));
        builder.AddComponentParameter(4, "TitleName", "Change Name");
        // The child fragment gets its own builder, so its sequence numbering starts again at 0
        // without clashing with the outer tree.
        builder.AddComponentParameter(5, "ChildContent", (RenderFragment)(content => content.AddMarkupContent(0, "<div>\n        TEST TEST TEST\n    </div>")));
        builder.CloseComponent();
        builder.AddMarkupContent(6, "\n\n\n");

        builder.OpenElement(7, "div");
        builder.AddAttribute(8, "class", "grid  grid-cols-1 md:grid-cols-2 p-20");

        // Name row
        builder.OpenElement(9, "div");
        builder.AddAttribute(10, "class", "flex flex-row justify-between");
        builder.AddMarkupContent(11, "<label>Name:</label>\n        ");
        builder.OpenElement(12, "p");
        builder.AddContent(13, user.Name);
        builder.CloseElement();
        builder.AddMarkupContent(14, "\n        ");
        builder.OpenElement(15, "button");
        builder.AddAttribute(16, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ToggleNameDialog));
        builder.AddAttribute(17, "class", "btn btn-primary");
        builder.AddContent(18, "Change");
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(19, "\n\n\n    ");

        // Email row
        builder.OpenElement(20, "div");
        builder.AddAttribute(21, "class", "flex flex-row justify-between");
        builder.AddMarkupContent(22, "<label>Email:</label>\n        ");
        builder.OpenElement(23, "p");
        builder.AddContent(24, user.Email);
        builder.CloseElement();
        builder.AddMarkupContent(25, "\n        ");
        builder.OpenElement(26, "button");
        builder.AddAttribute(27, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ToggleEmailDialog));
        builder.AddAttribute(28, "class", "btn btn-primary");
        builder.AddContent(29, "Change");
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(30, "\n\n\n    ");

        // Phone number row
        builder.OpenElement(31, "div");
        builder.AddAttribute(32, "class", "flex flex-row justify-between");
        builder.AddMarkupContent(33, "<label>PhoneNumber:</label>\n        ");
        builder.OpenElement(34, "p");
        builder.AddContent(35, user.PhoneNumber);
        builder.CloseElement();
        builder.AddMarkupContent(36, "\n        ");
        builder.OpenElement(37, "button");
        builder.AddAttribute(38, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, TogglePhoneNumberDialog));
        builder.AddAttribute(39, "class", "btn btn-primary");
        builder.AddContent(40, "Change");
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(41, "\n\n\n    ");

        // Password row
        builder.OpenElement(42, "div");
        builder.AddAttribute(43, "class", "flex flex-row justify-between");
        builder.AddMarkupContent(44, "<label>Password:</label>\n        ");
        // The password is never fetched or shown; this row always displays a fixed mask.
        builder.AddMarkupContent(45, "<p>***********</p>\n        ");
        builder.OpenElement(46, "button");
        builder.AddAttribute(47, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, TogglePasswordDialog));
        builder.AddAttribute(48, "class", "btn btn-primary");
        builder.AddContent(49, "Change");
        builder.CloseElement();
        builder.CloseElement();

        builder.CloseElement();
    }

    protected override async Task OnInitializedAsync()
    {
        // Fetch Authenticated user Claims
        var authState = await authStateTask!;
        // Only a claim typed exactly "id" is used. If several exist the first wins, and if none
        // exists the visitor is treated as signed out.
        var userId = authState.User.Claims.FirstOrDefault(x => x.Type == "id")?.Value;
        if (userId == null)
        {
            // Returning here skips the fetch, so user stays the empty placeholder.
            nav.NavigateTo("/signin");
            return;
        }

        user = await userAPIConsumer.GetUser(userId);
    }

    private void ToggleNameDialog() => showNameDialog = !showNameDialog;
    private void ToggleEmailDialog() => showEmailDialog = !showEmailDialog;
    private void TogglePhoneNumberDialog() => showPhoneNumberDialog = !showPhoneNumberDialog;
    private void TogglePasswordDialog() => showPasswordDialog = !showPasswordDialog;

    /// <summary>
    /// Submit handler for the name dialog. It only closes the dialog by toggling its flag, and the
    /// other Change methods follow the same pattern for their own flags.
    /// </summary>
    private async Task ChangeName()
    {
        ToggleNameDialog();
    }

    private async Task ChangeEmail()
    {
        ToggleEmailDialog();
    }

    private async Task ChangePhoneNumber()
    {
        TogglePhoneNumberDialog();
    }

    private async Task ChangePassword()
    {
        TogglePasswordDialog();
    }
}
