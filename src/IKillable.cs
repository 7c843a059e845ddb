/// <summary>
/// A unit that can be killed.
/// </summary>
public interface IKillable
{
    void Kill();
}
