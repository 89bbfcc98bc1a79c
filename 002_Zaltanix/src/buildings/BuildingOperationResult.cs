namespace zaltanix.buildings
{
    /// <summary>
    /// The outcome of the controller's last operation; 200 when it succeeded.
    /// </summary>
    public class BuildingOperationResult
    {
        public int errorCode;
    }
}
