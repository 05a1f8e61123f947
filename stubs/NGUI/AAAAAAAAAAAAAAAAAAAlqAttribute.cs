// Stand-in for NGUI's DoNotObfuscateNGUI attribute, under the code's other name for it.
public class AAAAAAAAAAAAAAAAAAAlqAttribute : DoNotObfuscateAttribute
{
}
