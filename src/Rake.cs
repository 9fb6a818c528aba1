/// <summary>
/// The weeding tool: dragged like the Shovel, it pulls the weeds under its bounds while pressed.
/// </summary>
public class Rake : Shovel {
}
