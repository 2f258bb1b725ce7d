/*
 * Page at /resend, inside EmptyLayout, with a button that asks UserAPIConsumer to resend the
 * confirmation email and a paragraph that reports the outcome. ResendEmail stores the boolean
 * result and a matching message in two fields, which the next render turns into green or red text.
 */
using AuthModule.Services;
using LayoutLib.Components;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace AuthModule.Components.Pages.Auths;

[Route("/resend")]
[Layout(typeof(EmptyLayout))]
public class Resend : ComponentBase
{
    [Inject] UserAPIConsumer userAPIConsumer { get; set; } = null!;

    private string resultMessage = "";
    private bool isSuccessful = false;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "container px-5 py-24 mx-auto flex flex-wrap items-center");

        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "lg:w-2/6 md:w-1/2 bg-gray-100 rounded-lg p-8 flex flex-col  w-full mt-10 md:mt-0");
        builder.AddMarkupContent(4, "<h2 class=\"text-gray-900 text-lg font-medium title-font mb-5\">Verify your Email</h2>\n\n        ");
        builder.AddMarkupContent(5, "<p>Didn't recieve an email? press the resend email button</p>\n\n\n        ");

        builder.OpenElement(6, "button");
        builder.AddAttribute(7, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ResendEmail));
        builder.AddAttribute(8, "type", "button");
        builder.AddAttribute(9, "class", "text-white mt-4 bg-indigo-500 border-0 py-2 px-8 focus:outline-none hover:bg-indigo-600 rounded text-lg");
        builder.AddMarkupContent(10, "Resend\n            Email");
        builder.CloseElement();
        builder.AddMarkupContent(11, "\n        ");

        // The colour follows the last result. Before any click it is red, but the message is empty
        // so nothing shows.
        var resultColor = isSuccessful ? "text-green-500" : "text-red-500";
        builder.OpenElement(12, "p");
        builder.AddAttribute(13, "class", $"text-md font-bold {resultColor} mt-4");
        builder.AddContent(14, resultMessage);
        builder.CloseElement();

        builder.CloseElement();
        builder.CloseElement();
    }

    private async Task ResendEmail()
    {
        // Clearing first means an earlier message disappears while the call is pending, since
        // Blazor re-renders when the event handler awaits.
        resultMessage = "";
        isSuccessful = await userAPIConsumer.ResendConfirmation();
        
        // Any false result, whatever its cause, gets the same generic message.
        if (isSuccessful)
            resultMessage = "Email Sent.";
        else
            resultMessage = "Error.";
    }
}
