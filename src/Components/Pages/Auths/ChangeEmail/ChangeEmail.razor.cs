using Microsoft.AspNetCore.Components;
using System.Threading.Tasks;

namespace AuthModule.Components.Pages.Auths.ChangeEmail
{
    public partial class ChangeEmail
    {
        private async Task Submit()
        {
            
        }
    }
}
