// Stand-in for RTL-TMPro, named only in using lines; `using static` needs the class.
namespace RTLTMPro
{
    public static class RTLSupport { }
}
