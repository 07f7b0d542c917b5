/*
 * Hands out the names in SearchRec one at a time, advancing StackId after each read.
 */
using System.Collections.Generic;

namespace Mireto.DP.Core.Helpers.AlwaysUnits {
    public class TSearchStack {
        public List<string> SearchRec = new List<string>();
        public int Attr;
        public string CurrentDir;
        public string Stack;
        public int StackId;

        public string GetFile() {
            if (SearchRec.Count > StackId) {
                string result = SearchRec[StackId];
                ++StackId;
                return result;
            }
            // Past the end, such as a third call when SearchRec holds two names, an empty string
            // comes back.
            return string.Empty;
        }
    }

}
