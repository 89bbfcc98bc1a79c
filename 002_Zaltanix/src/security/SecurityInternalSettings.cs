namespace zaltanix.security
{
    /// <summary>
    /// Passphrase used with StringCipher for server traffic; both ends must share the same value.
    /// </summary>
    public class SecurityInternalSettings
    {
		//llave con la que se cifra toda la comunicación con el servidor
        public const string KEY = "YOUR_ENCRYPTION_KEY";
    }
}
