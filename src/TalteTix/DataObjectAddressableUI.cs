namespace TalteTix
{
    /// <summary>
    /// An object of an addressable's interface, kept in its addressable's AddressableUIs.
    /// </summary>
    public class DataObjectAddressableUI : DataObject
    {
    }
}
