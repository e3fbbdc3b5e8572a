// Replacement for the maker's DCCommons library: a task that ends once; later handlers run at once.
namespace DCCommons.Utils;

public class AsyncTask<T>
{
    private bool succeeded;
    private T result;
    private Exception error;
    private Action<T> onSuccess;
    private Action<Exception> onFail;

    public void Success(T result)
    {
        (succeeded, this.result) = (true, result);
        onSuccess?.Invoke(result);
    }

    public void Fail(Exception error)
    {
        this.error = error;
        onFail?.Invoke(error);
    }

    public AsyncTask<T> OnSuccess(Action<T> action)
    {
        onSuccess += action;
        if (succeeded)
        {
            action(result);
        }
        return this;
    }

    public AsyncTask<T> OnFail(Action<Exception> action)
    {
        onFail += action;
        if (error != null)
        {
            action(error);
        }
        return this;
    }
}

public class AsyncTask : AsyncTask<bool>
{
    public void Success() => Success(true);

    public AsyncTask OnSuccess(Action action) => (AsyncTask)OnSuccess(result => action());
}
