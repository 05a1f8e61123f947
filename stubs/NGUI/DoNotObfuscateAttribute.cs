// Stand-in for NGUI's DoNotObfuscateNGUI attribute, under the name the code uses: marks enums whose names are kept.
[System.AttributeUsage(System.AttributeTargets.All)]
public class DoNotObfuscateAttribute : System.Attribute
{
}
