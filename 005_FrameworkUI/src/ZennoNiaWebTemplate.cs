/*
 * Fills a text template whose placeholders look like <%key%>. The constructor loads the template
 * once and SetReplacementDictionary supplies key-to-value pairs. OutputToFile writes the filled
 * text, creating the target folder when needed, and removes placeholders that have no matching
 * key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.IO;

namespace Framework.UI
{
    public class ZennoNiaWebTemplate
    {
        private String _templateData = "";
        private Dictionary<String, String> _replacementDict = new Dictionary<string,string>();

        public ZennoNiaWebTemplate(String templatePath)
        {
            try
            {
                // Any read failure, such as a missing file, leaves an empty template, so output
                // later produces an empty file instead of throwing here.
                _templateData = File.ReadAllText(templatePath);
            }
            catch
            {
                _templateData = "";
            }
        }

        /// <summary>
        /// Sets the replacement dictionary.
        /// </summary>
        /// <param name="replacementDict">The replacement dict.</param>
        public void SetReplacementDictionary(Dictionary<String,String> replacementDict)
        {
            _replacementDict = replacementDict;
        }

        /// <summary>
        /// Outputs to file.
        /// </summary>
        /// <param name="outputPath">The output path.</param>
        public void OutputToFile(String outputPath)
        {
            var removeList = new List<String>();

            var templateString = _templateData;
            // strip whitespace from the content lines and remember them so unused ones can be removed after the replace
            foreach (var temp in templateString.Split(new string[]{"<%"}, StringSplitOptions.None).Skip(1).ToArray())
            {
                // Each piece after a "<%" that contains "%>" is a placeholder. For example, "<%
                // Title %>" is rewritten in the template as "<%Title%>", so keys match regardless
                // of spacing inside the markers.
                if (temp.Contains("%>"))
                {
                    var contentLine = temp.Split(new string[]{"%>"}, StringSplitOptions.None)[0];
                    contentLine = "<%" + contentLine + "%>";
                    var filtered = Regex.Replace(contentLine, @"\s+", "");
                    templateString = templateString.Replace(contentLine, filtered);
                    removeList.Add(filtered);
                }
            }

            // Keys are wrapped as <%key%>, so a key containing whitespace never matches the
            // normalized placeholders.
            foreach (var replaceKey in _replacementDict.Keys)
            {
                var replacementWord = "<%" + replaceKey + "%>";
                templateString = templateString.Replace(replacementWord, _replacementDict[replaceKey]);
            }

            // update the template
            foreach(var kv in removeList)
            {
                // Runs after the replacements, so only placeholders that received no value are
                // left to blank out.
                templateString = templateString.Replace(kv, "");
            }

            var outputDirectory = Path.GetDirectoryName(outputPath);
            // A bare file name has no directory part and is written relative to the working
            // directory.
            if (!String.IsNullOrEmpty(outputDirectory))
                Directory.CreateDirectory(outputDirectory);
            File.WriteAllText(outputPath, templateString);
        }
    }
}
