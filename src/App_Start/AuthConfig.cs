namespace MelsaZa
{
    public class AuthConfig
    {
        public static void RegisterOpenAuth()
        {
            // No OpenAuth package, login page or provider keys here: no provider is registered.
        }
    }
}
