using System.Net.Http.Headers;
using System.Net.Http.Json;
using Blazored.LocalStorage;

namespace AuthModule.Services;

/// <summary>
/// Base of the Auth API's HTTP clients: every call carries the JWT that Login keeps in local storage as
/// a Bearer token.
/// </summary>
public abstract class APIConsumer(HttpClient http, ILocalStorageService localStorage)
{
    protected async Task<HttpResponseMessage> Send(HttpMethod method, string uri, object? body = null)
    {
        var request = new HttpRequestMessage(method, uri);
        if (body is not null)
            request.Content = JsonContent.Create(body);
        var token = await localStorage.GetItemAsStringAsync(AuthStateProvider.TokenKey);
        if (!string.IsNullOrEmpty(token))
            request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token);
        return await http.SendAsync(request);
    }

    /// <summary>Posts the body; a refused call gives false.</summary>
    protected async Task<bool> Post(string uri, object? body = null) =>
        (await Send(HttpMethod.Post, uri, body)).IsSuccessStatusCode;
}
