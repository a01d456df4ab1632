namespace ZalroTro.Mobile.Shared.DataAccess
{
    /// <summary>
    /// The relationship choices for emergency contacts, as sent by the server.
    /// </summary>
    public class EmergencyContactRelationship
    {
        public string AvailableRelationshipsString { get; set; }
    }
}
