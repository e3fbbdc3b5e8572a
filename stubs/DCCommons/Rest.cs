// Replacement for the maker's DCCommons library: REST over HttpClient; Send calls a handler before it returns.
using System.Text;
using Newtonsoft.Json;

namespace DCCommons.Networking.Rest;

public class DCRestError
{
    public string Message;
    public string ExceptionMessage;
}

public class DCRestResponse<T>
{
    public T Body;
    internal HttpResponseMessage response;

    public string GetFirstHeaderValue(string name) => response.Headers.GetValues(name).First();
}

public class DCRestClient
{
    internal static HttpClient http = new();
    private string baseUrl;
    private Dictionary<string, string> globalHeaders = new();

    public DCRestClient(string baseUrl) => this.baseUrl = baseUrl;

    public void AddGlobalHeader(string name, string value) => globalHeaders[name] = value;

    public DCRestRequest<T, E> Get<T, E>(string path) where E : DCRestError, new() => build<T, E>(HttpMethod.Get, path, null);

    public DCRestRequest<T, E> Post<T, E>(string path, object body) where E : DCRestError, new() => build<T, E>(HttpMethod.Post, path, body);

    public DCRestRequest<T, E> Put<T, E>(string path, object body) where E : DCRestError, new() => build<T, E>(HttpMethod.Put, path, body);

    private DCRestRequest<T, E> build<T, E>(HttpMethod method, string path, object body) where E : DCRestError, new()
    {
        HttpRequestMessage request = new HttpRequestMessage(method, baseUrl + path);
        foreach (KeyValuePair<string, string> header in globalHeaders)
        {
            request.Headers.TryAddWithoutValidation(header.Key, header.Value);
        }
        if (body != null)
        {
            request.Content = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");
        }
        return new DCRestRequest<T, E> { request = request };
    }
}

public class DCRestRequest<T, E> where E : DCRestError, new()
{
    internal HttpRequestMessage request;
    private string query = "";
    private Action<DCRestResponse<T>> onSuccess;
    private Action<E> onFail;

    public DCRestRequest<T, E> AddQueryParam(string name, object value)
    {
        query += (query == "" ? "?" : "&") + name + "=" + Uri.EscapeDataString(value.ToString());
        return this;
    }

    public DCRestRequest<T, E> OnSuccess(Action<DCRestResponse<T>> action)
    {
        onSuccess = action;
        return this;
    }

    public DCRestRequest<T, E> OnFail(Action<E> action)
    {
        onFail = action;
        return this;
    }

    public void Send()
    {
        request.RequestUri = new Uri(request.RequestUri + query);
        HttpResponseMessage response;
        try
        {
            response = DCRestClient.http.Send(request);
        }
        catch (HttpRequestException exception)
        {
            onFail?.Invoke(new E { Message = exception.Message, ExceptionMessage = exception.Message });
            return;
        }
        string text = response.Content.ReadAsStringAsync().Result;
        if (response.IsSuccessStatusCode)
        {
            onSuccess?.Invoke(new DCRestResponse<T> { Body = JsonConvert.DeserializeObject<T>(text), response = response });
        }
        else
        {
            onFail?.Invoke(JsonConvert.DeserializeObject<E>(text));
        }
    }
}
