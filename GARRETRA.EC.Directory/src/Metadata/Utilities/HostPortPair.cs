/*
 * Represents server endpoints as host and port pairs and compares lists of them. HostPortPair
 * equality ignores case and lets a short host name match the first label of a qualified one on the
 * same port. HostPortSet fills its list from whitespace-separated host and port texts and renders
 * the list back as text. It compares sets with that pair equality through List.Contains.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace GARRETRA.EC.Directory.Metadata.Utilities
{
    public class HostPortPair
    {
        public HostPortPair(string host, string port)
        {
            Host = host;
            // Parsed with invariant culture; non-numeric text throws FormatException, which
            // Populate turns into an ArgumentException.
            Port = int.Parse(port, CultureInfo.InvariantCulture);
        }

        public HostPortPair (string host, int port)
        {
            Host = host;
            Port = port;
        }

        public string Host { get; private set; }
        public int Port { get; private set; }

        /// <summary>
        /// Ports must be equal first. Then two null hosts match, a single null host does not, and
        /// the hosts match ignoring case. Failing that, if this host has a dot, the part before its
        /// first dot is compared with the whole other host; otherwise the other host's part before
        /// its first dot is compared with this host. So "web01.example.com" matches "WEB01", but
        /// "web01.a.com" does not match "web01.b.com", because "web01" is compared with the full
        /// "web01.b.com".
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null) return false;

            if (!(obj is HostPortPair)) return false;

            HostPortPair target = obj as HostPortPair;
            if (this.Port.Equals(target.Port))
            {
                string targetHost = target.Host;

                // Both hosts are null, result is true
                if (this.Host == null && targetHost == null)
                {
                    return true;
                }
                else if (this.Host == null || targetHost == null)
                {
                    return false;
                }


                if (String.Compare(this.Host, targetHost, StringComparison.InvariantCultureIgnoreCase) == 0)
                {
                    return true;
                }

                // Check shortname and fully qualified names against each other
                int index = this.Host.IndexOf('.');
                if (index > -1)
                {
                    if (String.Compare(this.Host.Substring(0, index), targetHost, StringComparison.InvariantCultureIgnoreCase) == 0)
                    {
                        return true;
                    }
                }
                else
                {
                    index = targetHost.IndexOf('.');
                    if (index > -1)
                    {
                        if (String.Compare(targetHost.Substring(0, index), this.Host, StringComparison.InvariantCultureIgnoreCase) == 0)
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Hash of the "host:port" text that ToString and DisplayString produce.
        /// </summary>
        public override int GetHashCode()
        {
            return this.ToString().GetHashCode();
        }

        public string DisplayString { get { return ToString(); } }

        public override string ToString()
        {
            return String.Format("{0}:{1}", Host, Port.ToString(CultureInfo.InvariantCulture));
        }
    }

    public class HostPortSet
    {
        /// <summary>
        /// Splits on runs of whitespace; Populate trims the texts first, so no empty leading or
        /// trailing entries appear.
        /// </summary>
        System.Text.RegularExpressions.Regex m_HostPortRegex = new System.Text.RegularExpressions.Regex(@"\s+", System.Text.RegularExpressions.RegexOptions.Compiled);
        List<HostPortPair> m_items = new List<HostPortPair>();

        public HostPortSet()
        {
            // No op
        }

        /// <summary>
        /// Copies the list, so later adds or removals on either set don't affect the other. The
        /// pairs themselves are shared, and they can't be changed after construction.
        /// </summary>
        public HostPortSet(HostPortSet source)
        {
            m_items.AddRange(source.m_items);
        }

        /// <summary>
        /// Exposes the live list, so changes made through it change the set.
        /// </summary>
        public List<HostPortPair> Items
        {
            get { return m_items; }
        }

        public string DisplayString
        {
            get
            {
                StringBuilder buff = new StringBuilder();
                for (int i = 0; i < m_items.Count; i++)
                {
                    HostPortPair item = m_items[i];
                    buff.AppendFormat(" {0}", item.DisplayString);
                }

                // Drop the leading space
                if (buff.Length > 0) buff.Remove(0, 1);

                return buff.ToString();
            }
        }

        /// <summary>
        /// Returns the single host when every host equals the first ignoring case, and otherwise
        /// all hosts separated by spaces. An empty set gives null.
        /// </summary>
        public string Hosts
        {
            get
            {
                StringBuilder buff = new StringBuilder();
                string first = null;
                bool same = true;
                foreach (HostPortPair x in m_items)
                {
                    if (first == null)
                    {
                        first = x.Host;
                    }
                    else
                    {
                        buff.Append(" ");
                        same &= (String.Compare(x.Host, first, StringComparison.InvariantCultureIgnoreCase) == 0);
                    }
                    buff.Append(x.Host);
                }

                if (same) return first;

                return buff.ToString();
            }
        }

        /// <summary>
        /// Works like Hosts: ports 8561 and 8561 give "8561", while 8561 and 8562 give "8561 8562".
        /// An empty set gives "-1", because -1 marks that no first port has been seen.
        /// </summary>
        public string Ports
        {
            get
            {
                StringBuilder buff = new StringBuilder();
                int first = -1;
                bool same = true;

                foreach (HostPortPair x in m_items)
                {
                    if (first == -1)
                    {
                        first = x.Port;
                    }
                    else
                    {
                        buff.Append(" ");
                        same &= (x.Port == first);

                    }
                    buff.Append(x.Port.ToString(CultureInfo.InvariantCulture));
                }

                if (same) return first.ToString(CultureInfo.InvariantCulture);

                return buff.ToString();
            }
        }



        /// <summary>
        /// The list is cleared before parsing, so a failing call leaves the set empty or holding
        /// the pairs added before the error. Equal counts pair up by position, a single port
        /// applies to every host, and a single host applies to every port. For example, "h1 h2 h3"
        /// with "8561" gives three pairs on 8561. Any other count mismatch throws.
        /// </summary>
        public void Populate (string hostProperty, string portProperty)
        {
            if (string.IsNullOrWhiteSpace (hostProperty))
            {
                throw new ArgumentException ("Host list is empty.", "hostProperty");
            }

            if (string.IsNullOrWhiteSpace (portProperty))
            {
                throw new ArgumentException ("Port list is empty.", "portProperty");
            }

            Items.Clear ();
            
            string[] hosts = m_HostPortRegex.Split (hostProperty.Trim ());
            string[] ports = m_HostPortRegex.Split (portProperty.Trim ());

            try
            {
                if (hosts.GetLength (0) == ports.GetLength (0))
                {
                    for (int i = 0; i < hosts.GetLength (0); i++)
                    {
                        Items.Add (new HostPortPair (hosts[i], ports[i]));
                    }
                }
                else
                {
                    if (ports.GetLength (0) == 1)
                    {
                        for (int i = 0; i < hosts.GetLength (0); i++)
                        {
                            Items.Add (new HostPortPair (hosts[i], ports[0]));
                        }
                    }
                    else
                    {
                        if (hosts.GetLength (0) == 1)
                        {
                            for (int i = 0; i < ports.GetLength (0); i++)
                            {
                                Items.Add (new HostPortPair (hosts[0], ports[i]));
                            }
                        }
                        else
                        {
                            throw new ArgumentException ("Host and port lists do not match.");
                        }
                    }
                }
            }
            catch (FormatException)
            {
                throw new ArgumentException ("Port list is not a valid list of numeric ports.", "portProperty");
            }
        }

        /// <summary>
        /// Counts must match, and every pair here must have an equal pair in the target under
        /// HostPortPair.Equals, so short and qualified names count as the same host.
        /// </summary>
        public bool SetsAreEqual (HostPortSet target)
        {
            if (target == null) return false;

            if (this.m_items.Count != target.Items.Count) return false;

            foreach (HostPortPair pair in this.m_items)
            {
                if (!target.m_items.Contains (pair))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Scans the smaller set against the larger one and returns true at the first shared pair;
        /// an empty set never intersects.
        /// </summary>
        public static bool Intersect(HostPortSet source, HostPortSet target)
        {
            HostPortSet smaller = target;
            HostPortSet bigger = source;

            if (source.Items.Count < target.Items.Count)
            {
                smaller = source;
                bigger = target;
            }


            foreach (HostPortPair pair in smaller.Items)
            {
                if (bigger.Items.Contains(pair))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns new pairs for the source entries that have no equal pair in the target, leaving
        /// both inputs unchanged.
        /// </summary>
        public static HostPortSet Difference (HostPortSet source, HostPortSet target)
        {
            HostPortSet result = new HostPortSet ();
            foreach (HostPortPair pair in source.m_items)
            {
                if (!target.m_items.Contains (pair))
                {
                    result.Items.Add (new HostPortPair (pair.Host, pair.Port));
                }
            }

            return result;
        }

    }
}
