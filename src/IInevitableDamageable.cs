/// <summary>
/// A unit that takes damage that skips dodge and defence.
/// </summary>
public interface IInevitableDamageable<T>
{
    void InevitableDamage(T dmg);
}
