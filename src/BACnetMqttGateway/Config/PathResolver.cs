/*
 * Builds and queries an in-memory catalogue of every point a configuration offers as a data
 * source, keyed by dotted path strings. CollectSources walks serial and TCP Modbus masters and
 * slaves, then virtual points, then BACnet objects, and makes one SourceInfo per named item.
 * BuildSourceIndex turns that list into an ordinal dictionary for repeated lookups. Resolve and
 * ResolveType follow a bridged tag's source path to borrow its type, either through a prebuilt
 * index or by walking the configuration again on every hop. The path syntax checks and
 * ExtractFormulaRefs let callers check user-entered paths and formulas without touching the
 * configuration.
 */
using System;
using System.Collections.Generic;
using IxsaNor.BACnetMqttGateway.Model;

namespace IxsaNor.BACnetMqttGateway.Config
{
    /// <summary>
    /// 数据源路径 → 完整信息的解析中心
    /// 路径格式：
    ///   modbus.{通道名}.{点名}
    ///   virtual.{点名}
    ///   bacnet.{对象类型}.{实例号}
    /// 文件里可能引用不存在的路径，按字符串原样保留；
    /// 本类只在内存里建索引，绝不回写 JSON。
    /// </summary>
    public static class PathResolver
    {
        /// <summary>
        /// 通用通道名：串口主站/从站、TCP从站都用这个生成，确保名字一致
        /// </summary>
        public static string ChannelName(string port, bool isMaster, int slaveIdOrAddr, string explicitName = null)
        {
            // An explicit name always wins. Otherwise a slave-mode port is named by the port alone
            // and slaveIdOrAddr is ignored: ("COM1", false, 7) gives "COM1:slave", while ("COM1",
            // true, 7) gives "COM1:7".
            if (!string.IsNullOrEmpty(explicitName)) return explicitName;
            if (!isMaster) return port + ":slave";
            return port + ":" + slaveIdOrAddr;
        }

        /// <summary>
        /// 主站下单个从站的通道名（有从站名用从站名，否则 {主站名或前缀}:{slaveId}）
        /// </summary>
        public static string SlaveChannelName(MasterConfig master, ExternalSlaveConfig slave, string fallbackPrefix)
        {
            // The order of choice is slave name, then master name plus slave id, then the caller's
            // prefix plus slave id, and a null slave counts as id 1. Example: unnamed slave 5
            // gives "m1:5" under master "m1", and "COM2:5" under an unnamed master on COM2.
            if (slave != null && !string.IsNullOrEmpty(slave.Name)) return slave.Name;
            int sid = slave != null ? slave.SlaveId : 1;
            if (master != null && !string.IsNullOrEmpty(master.Name)) return master.Name + ":" + sid;
            return fallbackPrefix + ":" + sid;
        }

        /// <summary>
        /// 主站点路径：modbus.{通道名}.{点名}
        /// </summary>
        public static string MasterPath(string channel, string tagName)
        {
            // Must stay in step with the path CollectChannel builds, or paths made here will not
            // be found in the index.
            return "modbus." + channel + "." + tagName;
        }

        /// <summary>
        /// 枚举所有可作为数据源的点
        /// </summary>
        public static List<SourceInfo> CollectSources(GatewayConfig cfg)
        {
            // Never returns null, since a null config yields an empty list. The walk order
            // (serial, TCP, virtual, BACnet) matters because BuildSourceIndex and resolveDepth
            // keep the first entry of a duplicated path.
            List<SourceInfo> list = new List<SourceInfo>();
            if (cfg == null) return list;

            if (cfg.Modbus != null)
            {
                if (cfg.Modbus.SerialPorts != null)
                {
                    foreach (SerialPortConfig port in cfg.Modbus.SerialPorts)
                    {
                        // A port with no name is skipped entirely, slave-mode tags included,
                        // because its name is part of every channel path built below.
                        if (port == null || string.IsNullOrEmpty(port.Port)) continue;
                        if (port.Masters != null)
                        {
                            foreach (MasterConfig m in port.Masters)
                            {
                                if (m == null || m.Slaves == null) continue;
                                foreach (ExternalSlaveConfig s in m.Slaves)
                                {
                                    // Serial masters use the port name as the fallback prefix. A
                                    // null slave still gets a channel name, but CollectChannel
                                    // adds nothing for null registers.
                                    CollectChannel(list, SlaveChannelName(m, s, port.Port), s != null ? s.Registers : null,
                                        "串口主站 " + port.Port + " 从站", cfg);
                                }
                            }
                        }
                        // Slave-side tags are listed only when the port is in slave mode, so a
                        // Slave section stored on a master-mode port is not offered as a source.
                        if (port.IsSlaveMode && port.Slave != null)
                        {
                            CollectChannel(list, ChannelName(port.Port, false, port.Slave.SlaveAddress, port.Slave.Name),
                                port.Slave.Registers, "串口从站 " + port.Port, cfg);
                        }
                    }
                }
                TcpChannelConfig tcp = cfg.Modbus.Tcp;
                if (tcp != null)
                {
                    if (tcp.Masters != null)
                    {
                        foreach (MasterConfig m in tcp.Masters)
                        {
                            if (m == null || m.Slaves == null) continue;
                            foreach (ExternalSlaveConfig s in m.Slaves)
                            {
                                // TCP masters use the literal prefix "tcp", so slave 2 of an
                                // unnamed master becomes channel "tcp:2".
                                CollectChannel(list, SlaveChannelName(m, s, "tcp"), s != null ? s.Registers : null, "TCP主站 从站", cfg);
                            }
                        }
                    }
                    if (tcp.Slave != null)
                    {
                        // Unlike the serial slave, the TCP slave is listed whenever it is present.
                        // If it is unnamed, its channel is "tcp:slave".
                        CollectChannel(list, ChannelName("tcp", false, tcp.Slave.SlaveAddress, tcp.Slave.Name),
                            tcp.Slave.Registers, "TCP从站", cfg);
                    }
                }
            }

            if (cfg.VirtualPoints != null)
            {
                foreach (VirtualPoint v in cfg.VirtualPoints)
                {
                    if (v == null || string.IsNullOrEmpty(v.Name)) continue;
                    // A virtual point is writable when it has no formula, or when it also has a
                    // write formula. A point with only a formula is read-only.
                    bool writable = string.IsNullOrEmpty(v.Formula) || !string.IsNullOrEmpty(v.WriteFormula);
                    list.Add(new SourceInfo
                    {
                        Path = "virtual." + v.Name,
                        Name = v.Name,
                        Type = v.Type,
                        Owner = "虚拟点",
                        Writable = writable
                    });
                }
            }

            if (cfg.Bacnet != null && cfg.Bacnet.Objects != null)
            {
                foreach (BacnetObjectConfig o in cfg.Bacnet.Objects)
                {
                    if (o == null || string.IsNullOrEmpty(o.Object)) continue;
                    // The instance number is the third path segment, e.g. "bacnet.AI.3". An
                    // unnamed object is named by type plus instance, here "AI3".
                    list.Add(new SourceInfo
                    {
                        Path = "bacnet." + o.Object + "." + o.Instance,
                        Name = !string.IsNullOrEmpty(o.Name) ? o.Name : (o.Object + o.Instance),
                        Type = o.Type,
                        Owner = "BACnet " + o.Object + "." + o.Instance,
                        Writable = ConfigValidator.IsBacnetWritable(o.Object)
                    });
                }
            }

            return list;
        }

        /// <summary>
        /// 构建路径索引（重复路径时保留第一条）
        /// </summary>
        public static Dictionary<string, SourceInfo> BuildSourceIndex(GatewayConfig cfg)
        {
            // Ordinal comparison makes path keys case-sensitive, matching the ordinal check in
            // resolveDepth.
            Dictionary<string, SourceInfo> index = new Dictionary<string, SourceInfo>(StringComparer.Ordinal);
            foreach (SourceInfo s in CollectSources(cfg))
            {
                if (string.IsNullOrEmpty(s.Path)) continue;
                // The first entry wins, so when paths are duplicated, the source that comes
                // earlier in CollectSources order is the one resolved.
                if (!index.ContainsKey(s.Path)) index.Add(s.Path, s);
            }
            return index;
        }

        /// <summary>
        /// 按已建好的索引解析类型（桥接点沿 src 跳到源，避免反复枚举）
        /// </summary>
        public static string ResolveType(Dictionary<string, SourceInfo> index, string path)
        {
            // Starts at depth 0, so the full bridge-hop allowance of Resolve is available.
            SourceInfo s = Resolve(index, path, 0);
            return s != null ? s.Type : null;
        }

        /// <summary>
        /// 按已建好的索引解析（depth 防止桥接环路）
        /// </summary>
        public static SourceInfo Resolve(Dictionary<string, SourceInfo> index, string path, int depth)
        {
            // Depths 0 through 8 are looked up, so a chain of up to eight bridge hops resolves. A
            // longer chain or a loop stops there with the type left null instead of recursing
            // forever.
            if (index == null || string.IsNullOrEmpty(path) || depth > 8) return null;
            SourceInfo s;
            if (!index.TryGetValue(path, out s)) return null;
            // Only bridged entries with no type yet are followed. The borrowed type is written
            // into the indexed SourceInfo itself, so later lookups of the same path return at
            // once.
            if (s.Type == null && !string.IsNullOrEmpty(s.BridgeSrc))
            {
                SourceInfo bridged = Resolve(index, s.BridgeSrc, depth + 1);
                if (bridged != null) s.Type = bridged.Type;
            }
            return s;
        }

        /// <summary>
        /// 枚举一个通道下的所有点
        /// </summary>
        private static void CollectChannel(List<SourceInfo> list, string channel, RegisterSetConfig registers, string owner,
            GatewayConfig cfg)
        {
            // Sections are read in TagTypes.All order, which fixes the order of tags in the
            // returned list.
            if (registers == null) return;
            string[] types = TagTypes.All;
            foreach (string t in types)
            {
                RegisterSectionConfig section = registers.Get(t);
                if (section == null || section.Tags == null) continue;
                foreach (TagConfig tag in section.Tags)
                {
                    if (tag == null || string.IsNullOrEmpty(tag.Name)) continue;
                    // Bridge tags have no type of their own: Type stays null and Src is kept in
                    // BridgeSrc for Resolve to follow. Writable is false only for an access value
                    // of exactly "ro"; any other value, null included, counts as writable.
                    list.Add(new SourceInfo
                    {
                        Path = "modbus." + channel + "." + tag.Name,
                        Name = tag.Name,
                        Type = tag.IsBridge ? null : tag.Type,
                        Owner = owner + " " + TagTypes.DisplayName(t),
                        BridgeSrc = tag.IsBridge ? tag.Src : null,
                        Writable = tag.Access != "ro"
                    });
                }
            }
        }

        /// <summary>
        /// 按完整路径解析出该点的类型（桥接点沿引用链跳到源点）；失败返回 null
        /// </summary>
        public static string ResolveType(GatewayConfig cfg, string path)
        {
            SourceInfo s = Resolve(cfg, path);
            return s != null ? s.Type : null;
        }

        /// <summary>
        /// 按完整路径解析出来源信息（桥接点沿引用链跳到源点）；失败返回 null
        /// 每次调用临时枚举，适用于导入/校验这类低频场景
        /// </summary>
        public static SourceInfo Resolve(GatewayConfig cfg, string path)
        {
            return resolveDepth(cfg, path, 0);
        }

        /// <summary>
        /// Each hop calls CollectSources again, so every hop walks the whole configuration. The
        /// type written into the hit lives only on that freshly made object, not in any shared
        /// index.
        /// </summary>
        private static SourceInfo resolveDepth(GatewayConfig cfg, string path, int depth)
        {
            if (cfg == null || string.IsNullOrEmpty(path) || depth > 8) return null;
            SourceInfo hit = null;
            foreach (SourceInfo s in CollectSources(cfg))
            {
                if (string.Equals(s.Path, path, StringComparison.Ordinal)) { hit = s; break; }
            }
            if (hit == null) return null;
            if (hit.Type == null && !string.IsNullOrEmpty(hit.BridgeSrc))
            {
                SourceInfo bridged = resolveDepth(cfg, hit.BridgeSrc, depth + 1);
                if (bridged != null) hit.Type = bridged.Type;
            }
            return hit;
        }

        /// <summary>
        /// 路径语法是否合法
        /// </summary>
        public static bool IsPathSyntaxValid(string path)
        {
            if (string.IsNullOrEmpty(path)) return false;
            // Splitting on '.' means no segment may contain a dot. Accepted shapes: "virtual.x",
            // "modbus.COM1:1.AI0" and "bacnet.AI.3". "bacnet.AI.x" fails because the last segment
            // must parse as an int.
            string[] parts = path.Split('.');
            if (parts.Length == 2)
            {
                return parts[0] == "virtual" && IsPathSegment(parts[1]);
            }
            if (parts.Length == 3)
            {
                if (parts[0] == "modbus") return IsPathSegment(parts[1]) && IsPathSegment(parts[2]);
                if (parts[0] == "bacnet")
                {
                    int n;
                    return IsPathSegment(parts[1]) && int.TryParse(parts[2], out n);
                }
            }
            return false;
        }

        public static bool IsPathSegment(string s)
        {
            return !string.IsNullOrEmpty(s) && s.IndexOf('.') < 0;
        }

        /// <summary>
        /// A name is valid exactly when it could stand as one path segment: non-empty and free of
        /// dots.
        /// </summary>
        public static bool IsValidName(string s)
        {
            return IsPathSegment(s);
        }

        /// <summary>
        /// 从公式里抽取所有路径引用；syntaxError 非 null 表示表达式本身有语法问题
        /// （用于在用户输入处立即提示，而不是运行时才发现）
        /// </summary>
        public static List<string> ExtractFormulaRefs(string formula, out string syntaxError)
        {
            // On error the references gathered so far are still returned, so callers must check
            // syntaxError before trusting the list. An empty formula gives an empty list and no
            // error.
            List<string> refs = new List<string>();
            syntaxError = null;
            if (string.IsNullOrEmpty(formula)) return refs;

            // 状态机：期望操作数时，'-' 视为一元负号
            bool expectOperand = true;
            int depth = 0;
            System.Text.StringBuilder tok = new System.Text.StringBuilder();

            // The loop runs one step past the end and feeds in a sentinel space, so the final
            // token is flushed and classified.
            for (int i = 0; i <= formula.Length; i++)
            {
                char c = i < formula.Length ? formula[i] : ' ';
                bool isOp = c == '+' || c == '-' || c == '*' || c == '/' || c == '(' || c == ')';
                // Any character that is neither an operator nor whitespace joins the current
                // token, so a path such as modbus.ps1.AI0 is read as one token.
                if (i < formula.Length && !isOp && !char.IsWhiteSpace(c))
                {
                    tok.Append(c);
                    continue;
                }

                string t = tok.ToString().Trim();
                tok.Length = 0;
                if (t.Length > 0)
                {
                    // Two operands in a row, as in "1 2", mean an operator is missing.
                    if (!expectOperand) { syntaxError = "缺少运算符: " + t; return refs; }
                    double d;
                    // Numbers are tried before paths, so "1.5" is taken as a constant even though
                    // it contains a dot. Anything else must pass the path syntax check.
                    if (double.TryParse(t, System.Globalization.NumberStyles.Float,
                        System.Globalization.CultureInfo.InvariantCulture, out d))
                    {
                        expectOperand = false;
                    }
                    else if (IsPathSyntaxValid(t))
                    {
                        // Each path is listed once, in first-seen order: "virtual.k * 2 +
                        // virtual.k" yields one entry.
                        if (!refs.Contains(t)) refs.Add(t);
                        expectOperand = false;
                    }
                    else
                    {
                        syntaxError = "无法识别的符号: " + t; return refs;
                    }
                }

                // After the sentinel there is no operator left to handle.
                if (i >= formula.Length) break;
                if (c == '(')
                {
                    if (!expectOperand) { syntaxError = "'(' 前缺少运算符"; return refs; }
                    depth++;
                }
                else if (c == ')')
                {
                    // A ')' must close a complete operand, so "()" and "(1+)" are rejected. A
                    // depth below zero catches a surplus ')'.
                    if (expectOperand) { syntaxError = "')' 前缺少操作数"; return refs; }
                    depth--;
                    if (depth < 0) { syntaxError = "括号不配平（多余的 ')'）"; return refs; }
                }
                else if (isOp)
                {
                    // A binary operator needs a left operand. When one is missing, only '-' is
                    // accepted, as a unary sign, and expectOperand stays true for the operand that
                    // follows. Whitespace reaches none of these branches and changes no state.
                    if (expectOperand)
                    {
                        if (c != '-') { syntaxError = "运算符 '" + c + "' 前缺少操作数"; return refs; }
                        // '-' 作一元负号，允许操作数跟在后面
                    }
                    else
                    {
                        expectOperand = true;
                    }
                }
            }

            // Trace of "(virtual.a - 2": after the loop depth is 1, so the result is [virtual.a]
            // with an unbalanced-bracket error.
            if (depth != 0) syntaxError = "括号不配平";
            else if (expectOperand) syntaxError = "表达式不完整（结尾缺少操作数）";
            return refs;
        }
    }
}
