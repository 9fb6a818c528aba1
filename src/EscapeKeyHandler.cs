/// <summary>
/// Receives the Escape (Android back) key through EscapeKeyListener; returning true marks it handled
/// so older handlers are not told.
/// </summary>
public interface EscapeKeyHandler
{
	bool EscapeKeyPressed();
}
