/*
 * Submit passes the bound email to the user API consumer; a true result moves to /profile without
 * a full page reload, while false keeps the user on the page and sets the error text.
 */
using AuthModule.Services;
using Microsoft.AspNetCore.Components;
using System.Threading.Tasks;

namespace AuthModule.Components.Pages.Auths.ChangeEmail
{
    public partial class ChangeEmail
    {
        private string email = "";
        private string error = "";

        [Inject] private NavigationManager nav { get; set; } = null;
        [Inject] private UserAPIConsumer userAPIConsumer { get; set; } = null;

        private async Task Submit()
        {
            var isSuccess = await userAPIConsumer.ChangeEmail(email);

            if (isSuccess)
                nav.NavigateTo("/profile", replace: false, forceLoad: false);
            else
                error = "Error changing Email.";
        }
    }
}
