/// <summary>
/// The base of the commands that run a tool.
/// </summary>
abstract class CommandBase
{
}
