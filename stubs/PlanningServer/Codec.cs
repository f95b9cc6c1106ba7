// Stands in for the planning server's compressed id lists (part of the planning-server stand-in, see
// Program.cs): the text form the add-in's proxies send and read for int arrays. "#<count>[x<step>]" heads
// the list; "[<n>,v1..vn" may list values that "@<i>" then names by index; "*<n>[x<step>]" repeats the
// previous value n times, each time adding step (the head's step unless its own is given).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace PlanningServer
{
    internal static class Codec
    {
        public static string Compress(IList<int> nums, int step)
        {
            if (nums == null || nums.Count == 0)
                return "";
            CultureInfo inv = CultureInfo.InvariantCulture;
            StringBuilder sb = new StringBuilder("#" + nums.Count.ToString(inv));
            if (step != 0)
                sb.Append("x" + step.ToString(inv));
            sb.Append("," + nums[0].ToString(inv));
            int run = 0;
            for (int i = 1; i < nums.Count; i++)
            {
                if (nums[i] - nums[i - 1] == step)
                {
                    run++;
                    continue;
                }
                if (run > 0)
                    sb.Append(",*" + run.ToString(inv));
                run = 0;
                sb.Append("," + nums[i].ToString(inv));
            }
            if (run > 0)
                sb.Append(",*" + run.ToString(inv));
            return sb.ToString();
        }

        public static string Compress(IList<bool> bools)
        {
            return Compress(bools.Select(b => b ? 1 : 0).ToList(), 0);
        }

        public static int[] Uncompress(string s)
        {
            List<int> result = new List<int>();
            if (string.IsNullOrEmpty(s))
                return result.ToArray();
            string[] parts = s.Split(',');
            int at = 0;
            int step = 0;
            if (parts[0].StartsWith("#"))
            {
                string[] head = parts[0].Substring(1).Split('x');
                if (head.Length > 1)
                    step = Parse(head[1]);
                at = 1;
            }
            int[] table = new int[0];
            if (at < parts.Length && parts[at].StartsWith("["))
            {
                table = new int[Parse(parts[at].Substring(1))];
                for (int i = 0; i < table.Length; i++)
                    table[i] = Parse(parts[at + 1 + i]);
                at += 1 + table.Length;
            }
            for (; at < parts.Length; at++)
            {
                string p = parts[at];
                if (p.StartsWith("*"))
                {
                    string[] run = p.Substring(1).Split('x');
                    int runStep = run.Length > 1 ? Parse(run[1]) : step;
                    int n = Parse(run[0]);
                    for (int i = 0; i < n; i++)
                        result.Add(result[result.Count - 1] + runStep);
                }
                else if (p.StartsWith("@"))
                    result.Add(table[Parse(p.Substring(1))]);
                else
                    result.Add(Parse(p));
            }
            return result.ToArray();
        }

        private static int Parse(string s)
        {
            return int.Parse(s, NumberStyles.Integer, CultureInfo.InvariantCulture);
        }
    }
}
