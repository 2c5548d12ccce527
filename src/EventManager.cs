using System;

public static class EventManager
{
	// Show flag, title, message. The empty handler lets screens raise it before any popup listens.
	public static Action<bool, string, string> PopupEvent = delegate { };
}
