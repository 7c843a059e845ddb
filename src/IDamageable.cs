/// <summary>
/// A unit that takes damage, which it may dodge or reduce; critical marks a critical hit.
/// </summary>
public interface IDamageable<T>
{
    void Damage(T dmg, bool critical);
}
