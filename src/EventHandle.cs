/*
 * Handler signature of GlobalEvent: the arguments given to DispatchEvent.
 */
public delegate void EventHandle(params object[] args);
