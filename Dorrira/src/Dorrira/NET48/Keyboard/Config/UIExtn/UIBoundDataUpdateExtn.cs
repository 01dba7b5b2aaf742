/*
 * Pushes text typed into TextBox controls back to their bound data sources. UpdateUIElement has
 * ChildControls walk a panel's visual tree, stores the collected visuals in a shared static field,
 * and then calls UpdateSource on the Text binding of each TextBox it finds. UpdateUITextBox1 does
 * the same for a single element.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Dorrira.NET48.Keyboard.Config.UIExtn
{
    /// <summary>
    /// Extention for update child controle data.
    /// </summary>
    public static class UIBoundDataUpdateExtn
    {
        /// <summary>
        /// Child Controls
        /// </summary>
        private static List<object> controls;
        /// <summary>
        /// Update Content in Updateble Controles
        /// </summary>
        /// <param name="element">Frame work element extention</param>
        public static void UpdateUITextBox1(this FrameworkElement element)
        {
            if (element is TextBox)
            {
                // The null-conditional call skips any TextBox whose Text property has no binding.
                element.GetBindingExpression(TextBox.TextProperty)?.UpdateSource();
            }
        }
        /// <summary>
        /// UI Data Update
        /// </summary>
        /// <param name="root">Root Panel</param>
        public static void UpdateUIElement(this Panel root)
        {
            ChildControls child = new ChildControls();
            // The static field is replaced on each call, so it holds only the result of the latest
            // walk, shared by every caller.
            controls = child.GetChildren(root, 4);
            foreach (object element in controls)
            {
                if (element is FrameworkElement fe)
                {
                    if (element is TextBox)
                    {
                        fe.GetBindingExpression(TextBox.TextProperty)?.UpdateSource();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Get Child Controlle Of Frame Work Element
    /// </summary>
    public class ChildControls
    {
        private List<object> lstChildren;
        /// <summary>
        /// Get Children
        /// </summary>
        /// <param name="p_vParent">Parent Visual</param>
        /// <param name="p_nLevel">Level</param>
        /// <returns>Child Visuals</returns>
        public List<object> GetChildren(System.Windows.Media.Visual p_vParent, int p_nLevel)
        {
            if (p_vParent == null)
            {
                throw new ArgumentNullException(nameof(p_vParent), "Element is null!");
            }
            // A new list on each call keeps an earlier walk's results out. The recursive helper
            // appends into this field.
            lstChildren = new List<object>();
            GetChildControls(p_vParent, p_nLevel);
            return lstChildren;
        }

        private void GetChildControls(System.Windows.Media.Visual p_vParent, int p_nLevel)
        {
            var max = System.Windows.Media.VisualTreeHelper.GetChildrenCount(p_vParent);
            for (int i = 0; i <= max - 1; i++)
            {
                // Visuals are added in depth-first pre-order, so a child comes before its own
                // descendants. For example, a Grid holding a StackPanel that holds a TextBox
                // yields [StackPanel, TextBox].
                System.Windows.Media.Visual v = (System.Windows.Media.Visual)System.Windows.Media.VisualTreeHelper.GetChild(p_vParent, i);
                lstChildren.Add(v);
                var count = System.Windows.Media.VisualTreeHelper.GetChildrenCount(v);
                // A visual with no children ends this branch of the recursion.
                if (count > 0)
                {
                    GetChildControls(v, p_nLevel + 1);
                }
            }
        }
    }
}
