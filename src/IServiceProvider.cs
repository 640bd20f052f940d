/// <summary>
/// Marks a class that ServiceManager can hold.
/// </summary>
public interface IServiceProvider
{
}
