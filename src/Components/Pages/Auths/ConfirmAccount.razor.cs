/*
 * Static confirmation page at /email-confirmed, drawn inside EmptyLayout, that sets the tab title
 * and shows a single heading; SignIn navigates here after a token confirms successfully.
 */
using AuthModule.Services;
using LayoutLib.Components;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace AuthModule.Components.Pages.Auths;

[Route("/email-confirmed")]
[Layout(typeof(EmptyLayout))]
public class ConfirmAccount : ComponentBase
{
    [Inject] NavigationManager nav { get; set; } = null!;
    [Inject] UserAPIConsumer userAPIConsumer { get; set; } = null!;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<PageTitle>(0);
        // PageTitle takes its text as child content and applies it to the document title.
        builder.AddAttribute(1, "ChildContent", (RenderFragment)(title => title.AddContent(2, "Email Confirmed")));
        builder.CloseComponent();
        builder.AddMarkupContent(3, "\n\n\n");
        builder.AddMarkupContent(4, "<h1>Email Confirmed</h1>");
    }
}
