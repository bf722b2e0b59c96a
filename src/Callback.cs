// A callback without arguments.
public delegate void Callback();
