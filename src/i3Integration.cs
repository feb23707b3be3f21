/*
 * Reads i3's workspace list through i3-msg, keeps only the workspaces on one named output and
 * renders them as clickable lemonbar labels. RefreshWorkspaces must run before GetOutput, which
 * only reads the list it fills. The JSON from i3-msg is converted to XML with Json.NET, and each
 * workspace element's name, visible and output children are read.
 */
using System.Diagnostics;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Xml;

namespace TopBar{
    public class i3Integration
    {
        private List<Workspace> workspaces;
        private string monitor = "";
        public struct Workspace{
            public string name;
            public bool isVisible;
        };

        public i3Integration(string monitor)
        {
            this.monitor = monitor;
            workspaces = new List<Workspace>();
        }

        public void RefreshWorkspaces(){
            workspaces.Clear();
            string output = RunProgram("\"i3-msg -t GET_WORKSPACES\"");

            // Json.NET's XML conversion needs an object at the root, so the output is wrapped
            // under a data property first.
            string jsonWrapper = "{ \"data\" : [" + output + "]}";

            XmlDocument doc = JsonConvert.DeserializeXmlNode(jsonWrapper);

            foreach (XmlNode node in doc.FirstChild){

                Workspace workspace = new Workspace();
                string workspaceMonitor = "";

                foreach (XmlNode propertyNode in node){

                    if (propertyNode.Name == "name")
                        workspace.name = propertyNode.FirstChild.Value;

                    if (propertyNode.Name == "visible")
                        workspace.isVisible = propertyNode.FirstChild.Value == "true";

                    if (propertyNode.Name == "output")
                        workspaceMonitor = propertyNode.FirstChild.Value;
                }

                // Workspaces on other outputs are dropped, so each instance lists only its own
                // monitor's workspaces.
                if (workspaceMonitor == monitor)
                    workspaces.Add(workspace);
            }
        }

        public string GetOutput(){
            string output = "";

            foreach(Workspace workspace in workspaces){
                // Visible workspaces use the text color and the rest are dimmed with offcolor.
                if (workspace.isVisible)
                    output += Colors.GetColor(Colors.textcolor, Colors.backcolor);
                else
                    output += Colors.GetColor(Colors.offcolor, Colors.backcolor);

                // Clicking a workspace makes the bar print its name; a colon in it is escaped, as an
                // unescaped one would end the click command.
                output += "%{A:" + workspace.name.Replace(":", "\\:") + ":}      " + workspace.name + "%{A}" + StyleElements.GetSepRight(false);
            }

            return output;
        }

        /// <summary>
        /// Runs command through sh -c, so command must already be quoted as a single shell word, as
        /// the caller does. Output lines are joined with no separator.
        /// </summary>
        public static string RunProgram(string command)
        {
            using Process process = new Process()
            {
                StartInfo = new ProcessStartInfo
                {
                    FileName = "sh",
                    Arguments = "-c " + command,
                    UseShellExecute = false,
                    RedirectStandardOutput = true,
                    CreateNoWindow = true
                }
            };
            process.Start();

            string output = "";
            // Loops until the child closes stdout, so the call blocks until the command finishes
            // writing.
            while (!process.StandardOutput.EndOfStream)
            {
                output += process.StandardOutput.ReadLine();
            }
            // Disposing the process leaves a stream that was read open, so it is closed here.
            process.StandardOutput.Close();
            return output;
        }
    }
}
