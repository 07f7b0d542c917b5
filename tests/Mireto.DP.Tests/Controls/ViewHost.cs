using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Mireto.DP.PSCore;
using Mireto.DP.PSCore.Localization;
using Syncfusion.Windows.Forms.Tools.XPMenus;

namespace Mireto.DP.Tests.Controls
{
    /// <summary>Puts a view on a shown form, as the main window docks it, and reaches its parts.</summary>
    public static class ViewHost
    {
        public static T Show<T>(T view) where T : Control
        {
            var form = new Form { Width = 500, Height = 700 };
            view.Dock = DockStyle.Fill;
            form.Controls.Add(view);
            form.Show();
            Application.DoEvents();
            return view;
        }

        public static void Close(Control view)
        {
            view.FindForm().Close();
            Application.DoEvents();
        }

        /// <summary>Every control inside control, at any depth.</summary>
        public static IEnumerable<Control> Descendants(Control control)
        {
            foreach (Control child in control.Controls)
            {
                yield return child;
                foreach (Control grandChild in Descendants(child))
                    yield return grandChild;
            }
        }

        /// <summary>A designer field of the view (the IDE reaches the public ones the same way).</summary>
        public static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(owner);
        }

        /// <summary>Runs a handler the designer wired to a control event.</summary>
        public static void Raise(object owner, string handler, params object[] args)
        {
            owner.GetType().GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(owner, args);
        }

        /// <summary>Clicks the item with this text of the view's popup menu, then closes the menu.</summary>
        public static void ClickMenuItem(object view, string text)
        {
            var menu = Field<PopupMenu>(view, "popupMenu");
            menu.ParentBarItem.Items.Single(item => item.Text == text).PerformClick();
            if (menu.ContextMenuStrip != null)
                menu.ContextMenuStrip.Close();
            Application.DoEvents();
        }

        /// <summary>
        /// Opens a new solution in dir with two saved projects, p1 (inputs in1.txt and in2.txt, an
        /// existing script) and p2; a solution left open by an earlier test is saved first, so
        /// closing it asks nothing.
        /// </summary>
        public static SolutionFile OpenSolution(string dir)
        {
            if (SolutionFile.Instance != null)
                SolutionFile.Instance.Save();
            SolutionFile.New(Path.Combine(dir, "sol" + FileTypes.SolutionExt));
            var solution = SolutionFile.Instance;
            var p1 = solution.AddNewProject(Path.Combine(dir, "p1" + FileTypes.ProjectExt));
            solution.AddNewProject(Path.Combine(dir, "p2" + FileTypes.ProjectExt));
            TestFiles.Write(dir, "p1.dps", "; script\r\n");
            p1.ScriptFiles.Add("p1.dps");
            p1.InputFiles.AddRange(new[] { "in1.txt", "in2.txt" });
            solution.Save();
            return solution;
        }
    }
}
