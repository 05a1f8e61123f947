public class LocalizedTextRecord : IdRow
{
}
