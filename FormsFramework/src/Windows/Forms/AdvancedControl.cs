/*
 * Empty Control subclass that adds no members to the base control.
 */
using System.Windows.Forms;

namespace FormsFramework.Windows.Forms
{
    public class AdvancedControl : Control
    {
    }
}
