// A callback that hears one argument.
public delegate void CallbackArg(object arg);
