/*
 * Sign-in page, inside EmptyLayout, that also finishes email confirmation when reached through a
 * confirm-account link. Users who are already authenticated are sent to the home page during
 * initialization. The form binds email and password into a TokenRequestModel. On valid submit
 * UserAPIConsumer.Login is called, and ConfirmEmail is called with the route token only when Login
 * succeeds and a token is present. Failures leave the page in place and set errorMessage, which is
 * shown under the submit button.
 */
using System.Linq.Expressions;
using Auth.Contracts.DTOs.Auth;
using AuthModule.Services;
using LayoutLib.Components;
using LayoutLib.Components.CommonComponents;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Web;

namespace AuthModule.Components.Pages.Auths;

[Route("/SignIn")]
[Route("/confirm-account/{*token}")]
[Layout(typeof(EmptyLayout))]
public class SignIn : ComponentBase
{
    [Inject] NavigationManager nav { get; set; } = null!;
    [Inject] UserAPIConsumer userAPIConsumer { get; set; } = null!;

    /// <summary>
    /// A single model instance is shared by the EditForm and both inputs. The ValueChanged lambdas
    /// write into it, and Login receives this same instance.
    /// </summary>
    private TokenRequestModel tokenRequestModel = new TokenRequestModel();

    private string errorMessage = "";

    private const string InputClass = "w-full bg-white rounded border border-gray-300 focus:border-indigo-500 focus:ring-2 focus:ring-indigo-200 text-base outline-none text-gray-700 py-1 px-3 leading-8 transition-colors duration-200 ease-in-out";

    /// <summary>
    /// Null or empty on /SignIn and set from the route on the confirm-account path. Its presence
    /// decides whether a successful login is followed by email confirmation.
    /// </summary>
    [Parameter] public string? Token { get; set; }

    // Authentication State Task
    [CascadingParameter]
    public Task<AuthenticationState>? authStateTask { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<PageTitle>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)(title => title.AddContent(2, "Sign In")));
        builder.CloseComponent();
        builder.AddMarkupContent(3, "\r\n\r\n\r\n\r\n\r\n");

        builder.OpenComponent<EditForm>(4);
        builder.AddComponentParameter(5, "Model", tokenRequestModel);
        // OnValidSubmit fires only after the form's validators pass. OnValidSignIn takes no
        // EditContext, so the factory overload for a parameterless Func<Task> discards the
        // argument.
        builder.AddComponentParameter(6, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, OnValidSignIn));
        builder.AddComponentParameter(7, "class", "text-gray-600 body-font");
        builder.AddAttribute(8, "ChildContent", (RenderFragment<EditContext>)(context => form =>
        {
            // Hooks data-annotation validation into the form's EditContext, so attributes on
            // TokenRequestModel, if any, decide whether OnValidSubmit runs; ValidationSummary then
            // lists their messages.
            form.OpenComponent<DataAnnotationsValidator>(9);
            form.CloseComponent();
            form.AddMarkupContent(10, "\r\n    ");
            form.OpenComponent<ValidationSummary>(11);
            form.CloseComponent();
            form.AddMarkupContent(12, "\r\n    ");

            form.OpenElement(13, "div");
            form.AddAttribute(14, "class", "container px-5 py-24 mx-auto flex flex-wrap items-center");
            form.AddMarkupContent(15, "<div class=\"lg:w-3/5 md:w-1/2 md:pr-16 lg:pr-0 pr-0\"><h1 class=\"title-font font-medium text-3xl text-gray-900\">Slow-carb next level shoindcgoitch ethical\r\n                authentic, poko scenester</h1>\r\n            <p class=\"leading-relaxed mt-4\">Poke slow-carb mixtape knausgaard, typewriter street art gentrify hammock\r\n                starladder roathse. Craies vegan tousled etsy austin.</p></div>\r\n        ");

            form.OpenElement(16, "div");
            form.AddAttribute(17, "class", "lg:w-2/6 md:w-1/2 bg-gray-100 rounded-lg p-8 flex flex-col md:ml-auto w-full mt-10 md:mt-0");
            form.AddMarkupContent(18, "<h2 class=\"text-gray-900 text-lg font-medium title-font mb-5\">Sign In</h2>\r\n\r\n            ");

            // Email field
            form.OpenElement(19, "div");
            form.AddAttribute(20, "class", "relative mb-4");
            form.AddMarkupContent(21, "<label for=\"email\" class=\"leading-7 text-sm text-gray-600\">Email</label>\r\n                ");
            form.OpenComponent<InputText>(22);
            form.AddComponentParameter(23, "type", "email");
            form.AddComponentParameter(24, "placeholder", "Email");
            form.AddComponentParameter(25, "id", "email");
            form.AddComponentParameter(26, "class", InputClass);
            // Value, ValueChanged and ValueExpression together make the two-way binding. InputText
            // needs ValueExpression to identify the field for validation and throws if it is
            // missing.
            form.AddComponentParameter(27, "Value", tokenRequestModel.Email);
            form.AddComponentParameter(28, "ValueChanged", EventCallback.Factory.Create<string>(this, value => tokenRequestModel.Email = value));
            form.AddComponentParameter(29, "ValueExpression", (Expression<Func<string>>)(() => tokenRequestModel.Email));
            form.CloseComponent();
            form.CloseElement();
            form.AddMarkupContent(30, "\r\n            ");

            // Password field
            form.OpenElement(31, "div");
            form.AddAttribute(32, "class", "relative mb-4");
            form.AddMarkupContent(33, "<label for=\"Password\" class=\"leading-7 text-sm text-gray-600\">Password</label>\r\n                ");
            form.OpenComponent<InputText>(34);
            form.AddComponentParameter(35, "type", "password");
            form.AddComponentParameter(36, "placeholder", "Password");
            form.AddComponentParameter(37, "id", "Password");
            form.AddComponentParameter(38, "class", InputClass);
            form.AddComponentParameter(39, "Value", tokenRequestModel.Password);
            form.AddComponentParameter(40, "ValueChanged", EventCallback.Factory.Create<string>(this, value => tokenRequestModel.Password = value));
            form.AddComponentParameter(41, "ValueExpression", (Expression<Func<string>>)(() => tokenRequestModel.Password));
            form.CloseComponent();
            form.CloseElement();
            form.AddMarkupContent(42, "\r\n\r\n            ");

            form.AddMarkupContent(43, "<button type=\"submit\" class=\"text-white mt-4 bg-indigo-500 border-0 py-2 px-8 focus:outline-none hover:bg-indigo-600 rounded text-lg\">Sign\r\n                In</button>\r\n            ");

            form.OpenElement(44, "p");
            form.AddAttribute(45, "class", "text-xs text-red-500 mt-4");
            // Empty until a login or confirmation fails. It is never cleared on a later attempt,
            // so an older message stays visible until it is replaced or the user navigates away.
            form.AddContent(46, errorMessage);
            form.CloseElement();
            form.AddMarkupContent(47, "\r\n\r\n            ");

            form.OpenComponent<NavLink>(48);
            form.AddAttribute(49, "href", "/ForgotPassword");
            form.AddAttribute(50, "ChildContent", (RenderFragment)(link => link.AddContent(51, "Forgot Password?")));
            form.CloseComponent();

            form.CloseElement();
            form.CloseElement();
        }));
        builder.CloseComponent();
    }

    protected override async Task OnInitializedAsync()
    {
        // Fetch Authenticated user
        var authState = await authStateTask!;
        var user = authState.User;

        // if user not null redirect to home
        if (user != null)
            if (user.Identity.IsAuthenticated)
                nav.NavigateTo("/");
    }

    public async Task OnValidSignIn()
    {
        // Login's boolean is the only signal here, and any false result shows the same credentials
        // message.
        bool isSuccessful = await userAPIConsumer.Login(tokenRequestModel);

        if (isSuccessful)
        {
            if (!string.IsNullOrEmpty(Token))
            {
                // Confirmation is attempted only after Login returns true, so a failed login never
                // sends the token.
                bool confirmSuccessful = await userAPIConsumer.ConfirmEmail(Token);

                if (confirmSuccessful)
                    nav.NavigateTo("/email-confirmed");
                else
                {
                    // Login has already succeeded at this point, yet the page stays put and shows
                    // this message instead of navigating.
                    errorMessage = "Error, confirming email. try again later.";
                }
            }
            else
                nav.NavigateTo("/");
        }
        else
            errorMessage = "Wrong Email or Password.";
    }
}
