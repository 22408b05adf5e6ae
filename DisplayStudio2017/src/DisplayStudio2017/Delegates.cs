namespace DisplayStudio2017
{
    /// <summary>Raised by MediaEditor after a medium is saved.</summary>
    public delegate void OnSaveMedia();

    /// <summary>Raised by the logger when its queue has been written out.</summary>
    public delegate void OnEmptyLogQueue();

    /// <summary>Re-invokes a text setter on the UI thread.</summary>
    public delegate void SetTextCallback(string text);
}
