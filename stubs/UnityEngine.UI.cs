// Stand-in for the Text of Unity's UI package, as FailTimer writes to it.
namespace UnityEngine.UI;

public class Text : Component
{
    public string text;
}
