// A depot where cargo is picked up; reached like any route destination.
public class IWCargoCenter : IWDestination
{
}
