/// <summary>
/// Contract for objects advanced by a per-tick call that carries the elapsed interval.
/// </summary>
public interface Life
{
    void Tick(float interval);
}
