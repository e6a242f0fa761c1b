/*
 * Stand-in for Microsoft.WindowsCE.Forms: the program only imports the namespace, so it holds
 * the soft input panel type alone, with nothing to show on a desktop.
 */
namespace Microsoft.WindowsCE.Forms
{
    public class InputPanel
    {
    }
}
