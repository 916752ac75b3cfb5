/// <summary>
/// Contract for configuration sources: Path gives a relative file path and Load reads it.
/// </summary>
public interface IXml
{
    string Path();
    void Load();
}
