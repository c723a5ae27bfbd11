/*
 * Checks a gateway configuration before it goes live and collects error and warning strings into a
 * ValidationResult without changing the config. Validate first flattens all Modbus slave channels,
 * from serial ports and the TCP section, into a ChannelInfo list. It then runs the Modbus,
 * virtual-point, BACnet, MQTT and product-model checks in that order, all appending to the same
 * result. Path references such as modbus.*, virtual.* and bacnet.* are checked through
 * PathResolver and the lookups FindTag and FindBacnetObject, and IsWritable combines these
 * lookups. The model passed to Validate is kept in a static field so the MQTT group checks can
 * read it.
 */
using System;
using System.Collections.Generic;
using IxsaNor.BACnetMqttGateway.Model;

namespace IxsaNor.BACnetMqttGateway.Config
{
    /// <summary>
    /// gateway_config 上线前校验器。
    ///
    /// 设计约束：
    /// - 只报告问题（错误/警告），不改 cfg；修复由调用方决定。
    /// - 实现「可机器判定」部分：
    ///   地址越界/冲突、同通道同名、src 语法/存在性、类型合法性、
    ///   型号裁剪、上报组、连接器引用等。
    /// - 错误 = 仍可能被解析但结果不可预期（会触发字段级兜底或拒写）；
    ///   警告 = 已知会被忽略/裁剪/兜底的输入。
    /// </summary>
    public static class ConfigValidator
    {
        /// <summary>
        /// Holds the model from the latest Validate call; CheckGroups reads it because the model is
        /// not passed down to it. Being static, it is shared by every caller and is overwritten on
        /// each Validate.
        /// </summary>
        static Model.ProductModel model2;
        /// <summary>对完整配置做全量校验。model 为 null 时按开发者模式（不做型号裁剪校验）。</summary>
        public static ValidationResult Validate(GatewayConfig cfg, ProductModel model)
        {
            // The result exists before the null check, so a null config still yields a result with
            // exactly one error.
            var r = new ValidationResult();
            model2 = model;
            if (cfg == null) { r.Errors.Add("配置为空"); return r; }

            // ConfigVersion is nullable: null or values up to 1 add nothing, while 2 adds one
            // warning and validation goes on normally.
            if (cfg.ConfigVersion != null && cfg.ConfigVersion > 1)
                r.Warnings.Add("config_version=" + cfg.ConfigVersion + " 高于已知版本 1，按已知字段尽力解析");

            // BuildChannels records duplicate channel names in r as it builds, so those errors
            // come before any per-tag error.
            var channels = BuildChannels(cfg, r);

            // Each check appends to r independently; the order only affects message order, and
            // CheckModel also reassigns the static model field.
            CheckModbus(cfg, channels, r);
            CheckVirtual(cfg, channels, r);
            CheckBacnet(cfg, channels, model, r);
            CheckMqtt(cfg, channels, model, r);
            CheckModel(cfg, model, r);
            return r;
        }

        /// <summary>
        /// One entry per Modbus channel. It is either an external slave polled by a master (IsSlave
        /// false, Slave null) or the gateway's own slave (IsSlave true, Slave set). Owner is a
        /// readable location used as the prefix of messages.
        /// </summary>
        public class ChannelInfo
        {
            public string Name;
            public bool IsSlave;
            public string Owner;
            public RegisterSetConfig Registers;
            public SlaveConfig Slave;
        }

        /// <summary>从配置建立通道拓扑并做通道重名检查。</summary>
        public static List<ChannelInfo> BuildChannels(GatewayConfig cfg, ValidationResult r)
        {
            // With no modbus section there are no channels, and the later checks simply iterate an
            // empty list. owners maps each channel name to the first owner that used it.
            var list = new List<ChannelInfo>();
            if (cfg.Modbus == null) return list;
            var owners = new Dictionary<string, string>();
            if (cfg.Modbus.SerialPorts != null)
            {
                // Duplicate port names are reported, but the duplicate port's channels are still
                // processed below.
                var portSet = new HashSet<string>();
                foreach (var sp in cfg.Modbus.SerialPorts)
                {
                    // A port entry with no Port value is skipped entirely, including its masters
                    // and its own slave.
                    if (sp == null || string.IsNullOrEmpty(sp.Port)) continue;
                    // r may be null: FindTag calls BuildChannels only for the topology and must
                    // not record errors.
                    if (!portSet.Add(sp.Port)) if (r != null) r.Errors.Add("串口端口重复配置: " + sp.Port);
                    if (sp.Masters != null)
                        foreach (var m in sp.Masters)
                        {
                            if (m == null || m.Slaves == null) continue;
                            foreach (var s in m.Slaves)
                            {
                                if (s == null) continue;
                                // PathResolver derives the channel name from the master, the slave
                                // and the port. This is the same name that modbus.<channel>.<tag>
                                // paths use.
                                string name = PathResolver.SlaveChannelName(m, s, sp.Port);
                                AddChannel(list, owners, name, false, "串口主站 " + sp.Port, s.Registers, null, r);
                            }
                        }
                    if (sp.Slave != null)
                    {
                        // The port's own slave is named through ChannelName from the port, slave
                        // address and slave name, and it carries its SlaveConfig so the
                        // per-section count bounds can be checked later.
                        string name = PathResolver.ChannelName(sp.Port, false, sp.Slave.SlaveAddress, sp.Slave.Name);
                        AddChannel(list, owners, name, true, "串口从站 " + sp.Port, sp.Slave.Registers, sp.Slave, r);
                    }
                }
            }
            if (cfg.Modbus.Tcp != null)
            {
                var t = cfg.Modbus.Tcp;
                if (t.Masters != null)
                    foreach (var m in t.Masters)
                    {
                        if (m == null || m.Slaves == null) continue;
                        foreach (var s in m.Slaves)
                        {
                            if (s == null) continue;
                            // The literal "tcp" takes the place of a port name, so TCP channels
                            // use the same naming scheme as serial ones.
                            string name = PathResolver.SlaveChannelName(m, s, "tcp");
                            AddChannel(list, owners, name, false, "TCP主站", s.Registers, null, r);
                        }
                    }
                if (t.Slave != null)
                {
                    string name = PathResolver.ChannelName("tcp", false, t.Slave.SlaveAddress, t.Slave.Name);
                    AddChannel(list, owners, name, true, "TCP从站", t.Slave.Registers, t.Slave, r);
                }
            }
            return list;
        }

        /// <summary>
        /// A duplicate name is reported but the channel is still appended, so every channel's tags
        /// get checked. owners keeps the first owner, so the message names both the first and the
        /// later location.
        /// </summary>
        static void AddChannel(List<ChannelInfo> list, Dictionary<string, string> owners,
            string name, bool isSlave, string owner, RegisterSetConfig registers, Model.SlaveConfig slave,
            ValidationResult r)
        {
            if (owners.ContainsKey(name))
            {
                if (r != null) r.Errors.Add("通道名重复: " + name + "（" + owners[name] + " 与 " + owner + "）");
            }
            else owners[name] = owner;
            list.Add(new ChannelInfo { Name = name, IsSlave = isSlave, Owner = owner, Registers = registers, Slave = slave });
        }

        // ---- Modbus 部分 ----

        static void CheckModbus(GatewayConfig cfg, List<ChannelInfo> channels, ValidationResult r)
        {
            // hasTcp needs at least one TCP master or a TCP slave; an empty Tcp object counts as
            // no channel. The result is only a warning, because pure BACnet or virtual setups are
            // allowed.
            bool hasSerial = cfg.Modbus != null && cfg.Modbus.SerialPorts != null && cfg.Modbus.SerialPorts.Count > 0;
            bool hasTcp = cfg.Modbus != null && cfg.Modbus.Tcp != null &&
                          ((cfg.Modbus.Tcp.Masters != null && cfg.Modbus.Tcp.Masters.Count > 0) || cfg.Modbus.Tcp.Slave != null);
            if (!hasSerial && !hasTcp)
                r.Warnings.Add("modbus 节无任何通道（纯 BACnet/virtual 桥模式允许）");

            // 通道内：同桶、同节重名；地址越界
            foreach (var ch in channels)
            {
                // A channel without registers has no tags to check.
                if (ch.Registers == null) continue;
                // 同通道内标签禁止重名
                var nameSeen = new Dictionary<string, string>();
                foreach (var type in TagTypes.All)
                {
                    var sec = ch.Registers.Get(type);
                    if (sec == null || sec.Tags == null) continue;
                    // 同节内（地址, bit）不冲突
                    var addrSeen = new Dictionary<string, string>();
                    foreach (var tag in sec.Tags)
                    {
                        if (tag == null) continue;
                        // Every message for this tag starts with this label: owner, section
                        // display name and quoted tag name.
                        string label = ch.Owner + " " + TagTypes.DisplayName(type) + " 标签 \"" + tag.Name + "\"";

                        // 带了已删除字段 register_type 的标签必须报错
                        if (tag.Extra != null && tag.Extra.ContainsKey("register_type"))
                            r.Errors.Add(label + ": 含已删除字段 register_type（v2.2 致命），请用配置工具重新生成");

                        // Extra 未知字段提示
                        if (tag.Extra != null && tag.Extra.Count > 0)
                            foreach (var k in tag.Extra.Keys)
                                if (k != "register_type") // 已在上面专门报
                                    r.Warnings.Add(label + ": 未知字段 " + k + " 已忽略");

                        // A nameless tag only gets a warning and is skipped, so none of the
                        // address or type checks below apply to it.
                        if (string.IsNullOrEmpty(tag.Name))
                        {
                            r.Warnings.Add(ch.Owner + " " + TagTypes.DisplayName(type) + " 存在无名标签，已丢弃");
                            continue;
                        }
                        // The name is later used as the last segment of a dotted path, which is
                        // why a name rejected by IsValidName is an error.
                        if (!PathResolver.IsValidName(tag.Name))
                            r.Errors.Add(label + ": 名称含非法字符 '.'");
                        if (nameSeen.ContainsKey(tag.Name))
                            r.Errors.Add(label + ": 名称与本通道其它标签重复（" + nameSeen[tag.Name] + "）");
                        else
                            nameSeen[tag.Name] = TagTypes.DisplayName(type);

                        // For a bridge tag only src is checked, and type, bit and access are not.
                        // The syntax check runs first, so Resolve only sees syntactically valid
                        // paths.
                        if (tag.IsBridge)
                        {
                            // 桥接标签：src 是关注项（解析路径存在性 = PathResolver.Resolve）
                            if (string.IsNullOrEmpty(tag.Src) || !PathResolver.IsPathSyntaxValid(tag.Src))
                                r.Errors.Add(label + ": src 路径语法错误 \"" + tag.Src + "\"");
                            else if (PathResolver.Resolve(cfg, tag.Src) == null)
                                r.Errors.Add(label + ": src 引用不存在 \"" + tag.Src + "\"");
                        }
                        else
                        {
                            // 自有点：类型合法、bit 约束、init 受类型
                            if (!DataTypes.IsValid(tag.Type))
                                r.Errors.Add(label + ": 类型非法 \"" + tag.Type + "\"");
                            // A bool-only section demands type "bool" even when the type already
                            // failed IsValid, so one tag can collect both errors.
                            if (TagTypes.BoolOnly(type) && tag.Type != "bool")
                                r.Errors.Add(label + ": " + TagTypes.DisplayName(type) + " 节标签类型必须是 bool");
                            // Init is nullable; the range check only runs when an initial value is
                            // given.
                            if (tag.Init != null && !DataTypes.InitInRange(tag.Type, tag.Init.Value))
                                r.Errors.Add(label + ": 初值超出类型范围");
                            // The else-if chain reports at most one bit error. The order is
                            // section permission, then the bool type, then the range 0..15 (one
                            // bit of a 16-bit register).
                            if (tag.Bit != null)
                            {
                                if (!TagTypes.AllowBit(type)) r.Errors.Add(label + ": " + TagTypes.DisplayName(type) + " 节不允许位寻址 bit");
                                else if (tag.Type != "bool") r.Errors.Add(label + ": bit 仅用于 bool 标签");
                                else if (tag.Bit < 0 || tag.Bit > 15) r.Errors.Add(label + ": bit 超出 0..15");
                            }
                            // An empty access is accepted; IsWritable treats anything other than
                            // "ro" as writable.
                            if (!string.IsNullOrEmpty(tag.Access) && tag.Access != "rw" && tag.Access != "ro")
                                r.Errors.Add(label + ": access 非法 \"" + tag.Access + "\"");
                        }

                        // 地址重叠（节内）：按 (地址, bit) 检查冲突
                        string addrKey = tag.Bit != null ? (tag.Address + "#" + tag.Bit) : (tag.Address + "#-");
                        // Keys look like "10#3" for address 10 bit 3 and "10#-" without a bit. A
                        // bit tag and a whole-register tag at the same address therefore have
                        // different keys.
                        if (addrSeen.ContainsKey(addrKey))
                            r.Errors.Add(label + ": 地址与本节 " + addrSeen[addrKey] + " 冲突（" + tag.Address + (tag.Bit != null ? " bit" + tag.Bit : "") + "）");
                        else addrSeen[addrKey] = "\"" + tag.Name + "\"";
                        // Bridge tags count as one register, while own tags take their type's
                        // width. Example: address 65535 with width 2 gives 65537 > 65536, which is
                        // an error.
                        int w = tag.IsBridge ? 1 : DataTypes.Width(tag.Type);
                        // Negative addresses are left out here and reported by the dedicated check
                        // further down.
                        if (tag.Address >= 0 && tag.Address + w > 65536)
                            r.Errors.Add(label + ": 地址超出 Modbus 地址空间（" + tag.Address + "+" + w + " > 65536）");
                        // 从站越界
                        if (ch.IsSlave && ch.Slave != null)
                        {
                            // Without an explicit count the own slave's section is taken to hold
                            // 16384 entries. Example: count 100, address 99, width 2 gives 101 >
                            // 100, which is an out-of-range error.
                            int count = sec.Count != null ? sec.Count.Value : 16384; // 默认上限
                            int wd = tag.IsBridge ? 1 : DataTypes.Width(tag.Type);
                            // A negative address also fails this bound, so on an own-slave channel
                            // it yields this error plus the generic negative-address error.
                            if (tag.Address < 0 || tag.Address + wd > count)
                                r.Errors.Add(label + ": 地址越界（" + tag.Address + "+" + wd + " > count=" + count + "）");
                        }

                        if (tag.Address < 0)
                            r.Errors.Add(label + ": 地址不能为负");
                    }
                }
            }

            // 查询组 / 从句柄 / 从站地址 / 参数上限
            CheckMasterList(cfg.Modbus != null ? cfg.Modbus.SerialPorts : null, r);
            // TCP masters get the IP, port and timing checks (isTcp true); serial masters were
            // checked inside CheckMasterList without them.
            if (cfg.Modbus != null && cfg.Modbus.Tcp != null)
            {
                CheckMasters(cfg.Modbus.Tcp.Masters, "TCP主站", true, r);
                if (cfg.Modbus.Tcp.Slave != null) CheckSlaveParams(cfg.Modbus.Tcp.Slave, "TCP从站", r);
            }
        }

        /// <summary>
        /// Runs per serial port: the write_retry warning, the master-mode slave count, then the
        /// shared master checks and the port's own slave parameters.
        /// </summary>
        static void CheckMasterList(System.Collections.Generic.List<SerialPortConfig> ports, ValidationResult r)
        {
            if (ports == null) return;
            foreach (var sp in ports)
            {
                if (sp == null) continue;
                // write_retry is nullable; only a given negative value warns, and the message
                // states the default used instead.
                if (sp.WriteRetry != null && sp.WriteRetry < 0)
                    r.Warnings.Add(sp.Port + ": write_retry 无效，按默认 1");
                if (sp.IsMasterMode)
                {
                    // Slaves are summed over all masters on the port, so master mode with no slave
                    // anywhere on the port gives one warning.
                    int cnt = 0;
                    if (sp.Masters != null)
                        foreach (var mm in sp.Masters)
                            if (mm != null && mm.Slaves != null) cnt += mm.Slaves.Count;
                    if (cnt == 0) r.Warnings.Add(sp.Port + ": 做主站但没有配置任何从站");
                }
                CheckMasters(sp.Masters, "串口主站 " + sp.Port, false, r);
                if (sp.Slave != null) CheckSlaveParams(sp.Slave, "串口从站 " + sp.Port, r);
            }
        }

        static void CheckMasters(System.Collections.Generic.List<MasterConfig> masters, string where, bool isTcp,
            ValidationResult r)
        {
            if (masters == null) return;
            foreach (var m in masters)
            {
                if (m == null) continue;
                // Messages name the master by its Name. For an unnamed TCP master they use its
                // slave IP, and for an unnamed serial master a generic label.
                string loc = where + " " + (string.IsNullOrEmpty(m.Name) ? (isTcp ? m.SlaveIp : "主站") : m.Name);
                if (isTcp)
                {
                    if (string.IsNullOrEmpty(m.SlaveIp)) r.Errors.Add(loc + ": 未设置 slave_ip");
                    // slave_port is optional but, when given, must be a valid TCP port 1..65535.
                    if (m.SlavePort != null && (m.SlavePort < 1 || m.SlavePort > 65535))
                        r.Errors.Add(loc + ": slave_port 超出范围");
                    if (m.CommandIntervalMs != null && m.CommandIntervalMs < 0) r.Errors.Add(loc + ": command_interval_ms 不能为负");
                    if (m.PollCycleMs != null && m.PollCycleMs <= 0) r.Errors.Add(loc + ": poll_cycle_ms 必须大于 0");
                    if (m.TimeoutMs != null && m.TimeoutMs <= 0) r.Errors.Add(loc + ": timeout_ms 必须大于 0");
                }
                if (m.Name != null && m.Name.IndexOf('.') >= 0) r.Errors.Add(loc + ": 主站名含非法字符 '.'");
                // A master without slaves gets a warning and no per-slave checks.
                if (m.Slaves == null || m.Slaves.Count == 0)
                {
                    r.Warnings.Add(loc + ": 未配置任何从站");
                    continue;
                }
                foreach (var s in m.Slaves) CheckExternalSlaveParams(s, loc, r);
            }
        }

        static void CheckExternalSlaveParams(ExternalSlaveConfig s, string where, ValidationResult r)
        {
            if (s == null) return;
            // An unnamed external slave is labelled by its slave id.
            string loc = where + " " + (string.IsNullOrEmpty(s.Name) ? ("从站" + s.SlaveId) : s.Name);
            if (s.Extra != null)
            {
                // Legacy keys left in Extra are only warned about, since they are ignored at load
                // time.
                if (s.Extra.ContainsKey("requests")) r.Warnings.Add(loc + ": 旧字段 requests 已忽略（指令自动生成）");
                if (s.Extra.ContainsKey("tags")) r.Warnings.Add(loc + ": 旧位置 tags 已忽略（标签挂在 registers.<类型>.tags[]）");
            }
            // 1..247 is the Modbus unicast slave address range; 0 is the broadcast address.
            if (s.SlaveId < 1 || s.SlaveId > 247) r.Errors.Add(loc + ": 从站号超出 1..247");
            if (s.Name != null && s.Name.IndexOf('.') >= 0) r.Errors.Add(loc + ": 通道名含非法字符 '.'");
            if (s.TimeoutMs != null && s.TimeoutMs <= 0) r.Errors.Add(loc + ": timeout_ms 必须大于 0");
            // 125 registers and 2000 bits are the Modbus per-request read limits. Out-of-range
            // values only warn because, per the message, they are clamped.
            if (s.ReadMaxRegisters != null && (s.ReadMaxRegisters < 1 || s.ReadMaxRegisters > 125))
                r.Warnings.Add(loc + ": read_max_registers=" + s.ReadMaxRegisters + " 超出协议上限，钳位 125");
            if (s.ReadMaxBits != null && (s.ReadMaxBits < 1 || s.ReadMaxBits > 2000))
                r.Warnings.Add(loc + ": read_max_bits=" + s.ReadMaxBits + " 超出协议上限，钳位 2000");
        }

        static void CheckSlaveParams(SlaveConfig s, string where, ValidationResult r)
        {
            if (s == null) return;
            // The gateway's own slave address follows the same 1..247 rule as external slaves.
            if (s.SlaveAddress < 1 || s.SlaveAddress > 247) r.Errors.Add(where + ": 从站地址超出 1..247");
            if (s.Name != null && s.Name.IndexOf('.') >= 0) r.Errors.Add(where + ": 通道名含非法字符 '.'");
            if (s.Registers != null)
            {
                foreach (var type in TagTypes.All)
                {
                    var sec = s.Registers.Get(type);
                    if (sec == null) continue;
                    // The count checked here is the same bound that the tag loop uses for
                    // own-slave addresses, limited to 0..65536.
                    if (sec.Count != null && sec.Count < 0) r.Errors.Add(where + ": " + TagTypes.DisplayName(type) + " count 不能为负");
                    if (sec.Count != null && sec.Count > 65536) r.Errors.Add(where + ": " + TagTypes.DisplayName(type) + " count 超出 Modbus 地址空间上限 " + 65536);
                }
            }
        }

        // ---- 虚拟点部分 ----

        static void CheckVirtual(GatewayConfig cfg, List<ChannelInfo> channels, ValidationResult r)
        {
            // Virtual points are optional; without them neither the point checks nor the cycle
            // check run.
            if (cfg.VirtualPoints == null) return;
            var seen = new HashSet<string>();
            foreach (var vp in cfg.VirtualPoints)
            {
                if (vp == null) continue;
                string label = "虚拟点 \"" + vp.Name + "\"";
                // The label is built before this check, but unnamed virtual points are skipped
                // silently, unlike nameless Modbus tags.
                if (string.IsNullOrEmpty(vp.Name)) continue;
                if (!seen.Add(vp.Name)) r.Errors.Add(label + ": 名称重复");
                if (!PathResolver.IsValidName(vp.Name)) r.Errors.Add(label + ": 名称含非法字符 '.'");
                // The initial value is range-checked only when the type is valid, so an invalid
                // type never adds a second range error.
                if (!DataTypes.IsValid(vp.Type)) r.Errors.Add(label + ": 类型非法 \"" + vp.Type + "\"");
                else if (!DataTypes.InitInRange(vp.Type, vp.Init)) r.Errors.Add(label + ": 初值超出类型范围");

                bool hasFormula = !string.IsNullOrEmpty(vp.Formula);
                bool hasWrite = !string.IsNullOrEmpty(vp.WriteFormula);
                // A formula point must be numeric; with a formula and type bool the point gets
                // this error and its formula is still checked.
                if (hasFormula && vp.Type == "bool") r.Errors.Add(label + ": 公式点必须是数值类型");
                if (hasFormula)
                {
                    string err;
                    // Each reference must resolve and must not be a bool point, since formulas
                    // work on numbers.
                    var refs = PathResolver.ExtractFormulaRefs(vp.Formula, out err);
                    if (err != null) r.Errors.Add(label + ": formula 语法错误（" + err + "）");
                    foreach (var rref in refs)
                    {
                        var loc = PathResolver.Resolve(cfg, rref);
                        if (loc == null) r.Errors.Add(label + ": formula 引用不存在 \"" + rref + "\"");
                        else if (loc.Type == "bool") r.Errors.Add(label + ": formula 引用了 bool 点 \"" + rref + "\"");
                    }
                    // writeFormula only maps a write back onto a single source. With several
                    // references the point is read-only, and with none the write formula has no
                    // target.
                    if (hasWrite)
                    {
                        string werr;
                        var wrefs = PathResolver.ExtractFormulaRefs(vp.WriteFormula, out werr);
                        if (werr != null) r.Errors.Add(label + ": writeFormula 语法错误（" + werr + "）");
                        if (refs.Count > 1)
                            r.Errors.Add(label + ": formula 引用多个标签时不允许配 writeFormula（只读派生点）");
                        else if (refs.Count == 1)
                        {
                            // 单标识映射：writeFormula 必须且只能引用 formula 的那个目标标签
                            if (wrefs.Count != 1 || wrefs[0] != refs[0])
                                r.Errors.Add(label + ": writeFormula 必须且只能引用 formula 的目标标签 \"" + refs[0] + "\"");
                            // 目标必须是可写点
                            var target = PathResolver.Resolve(cfg, refs[0]);
                            // Writability is checked only when the target resolves; an unresolved
                            // target was already reported in the reference loop above.
                            if (target != null && !IsWritable(cfg, refs[0]))
                                r.Errors.Add(label + ": 目标 \"" + refs[0] + "\" 不可写，无法配 writeFormula");
                        }
                        else r.Errors.Add(label + ": formula 未引用任何标签，writeFormula 无意义");
                    }
                }
                else if (hasWrite)
                {
                    // A write formula without a read formula has nothing to invert, so it is
                    // always an error.
                    r.Errors.Add(label + ": 没有 formula 不能配 writeFormula");
                }
            }
            // The cycle check runs after the per-point checks and reparses every formula on its
            // own.
            CheckFormulaCycle(cfg, r);
        }

        /// <summary>虚拟点 formula 引用图环检测。只看 VirtualPoint 之间的 formula 引用边。</summary>
        static void CheckFormulaCycle(GatewayConfig cfg, ValidationResult r)
        {
            // The graph has one node per named virtual point with a formula. Edges go to
            // referenced virtual point names with the "virtual." prefix removed, and references to
            // other namespaces are ignored. Parse errors are ignored here because the point loop
            // already reported them.
            if (cfg.VirtualPoints == null) return;
            var graph = new Dictionary<string, List<string>>();
            foreach (var vp in cfg.VirtualPoints)
            {
                if (vp == null || string.IsNullOrEmpty(vp.Name) || string.IsNullOrEmpty(vp.Formula)) continue;
                string dummy; var refs = PathResolver.ExtractFormulaRefs(vp.Formula, out dummy);
                var edges = new List<string>();
                foreach (var rref in refs)
                    if (rref.StartsWith("virtual."))
                        edges.Add(rref.Substring("virtual.".Length));
                // If two points share a name, the later one's edges replace the earlier one's.
                graph[vp.Name] = edges;
            }
            foreach (var node in graph.Keys)
            {
                var visited = new HashSet<string>();
                var stack = new HashSet<string>();
                // Each start node gets fresh sets, so every point from which a cycle is reachable
                // is reported. Example: a→b, b→c, c→b reports a, b and c.
                if (DfsCycle(graph, node, visited, stack))
                    r.Errors.Add("虚拟点 \"" + node + "\": formula 存在环引用");
            }
        }

        /// <summary>
        /// Depth-first search: stack holds the current path and visited holds nodes already
        /// explored from this start. Reaching a node still on the path means a cycle.
        /// </summary>
        static bool DfsCycle(Dictionary<string, List<string>> graph, string node, HashSet<string> visited, HashSet<string> stack)
        {
            if (stack.Contains(node)) return true;
            if (visited.Contains(node)) return false;
            visited.Add(node);
            stack.Add(node);
            List<string> edges;
            // A name missing from the graph, such as a plain data point or an unknown name, has no
            // edges and ends the path.
            if (graph.TryGetValue(node, out edges))
                foreach (var e in edges)
                    if (DfsCycle(graph, e, visited, stack)) return true;
            // The node leaves the path when its subtree is done, so reaching it again through
            // another branch is not a cycle.
            stack.Remove(node);
            return false;
        }

        // ---- 可写性判定与 BACnet/MQTT 映射依赖 ----

        /// <summary>该路径可被外部写入吗？virtual.* = 无 formula 或 writeFormula 非空；bacnet.* = 对象是输出/值类；modbus.* = access 非 ro（未设视为 rw）。</summary>
        public static bool IsWritable(GatewayConfig cfg, string path)
        {
            // An empty path is never writable; a prefix other than virtual., bacnet. or modbus.
            // also yields false.
            if (string.IsNullOrEmpty(path)) return false;
            if (path.StartsWith("virtual."))
            {
                string name = path.Substring("virtual.".Length);
                if (cfg.VirtualPoints == null) return false;
                // The first virtual point with the matching name decides; if there is no match,
                // the path is not writable.
                foreach (var vp in cfg.VirtualPoints)
                {
                    if (vp == null || vp.Name != name) continue;
                    // 纯数据点（无 formula）可写；带 formula 的只看 writeFormula
                    return string.IsNullOrEmpty(vp.Formula) || !string.IsNullOrEmpty(vp.WriteFormula);
                }
                return false;
            }
            if (path.StartsWith("bacnet."))
            {
                var o = FindBacnetObject(cfg, path);
                if (o == null) return false;
                // For bacnet.* only the object type decides, through IsBacnetWritable.
                return IsBacnetWritable(o.Object);
            }
            if (path.StartsWith("modbus."))
            {
                var tag = FindTag(cfg, path);
                if (tag == null || tag.Tag == null) return false;
                // For modbus.* a null or empty access counts as writable; only "ro" blocks writes.
                return tag.Tag.Access != "ro";
            }
            return false;
        }

        /// <summary>BACnet 对象类型是否为输出/值类（可作 WriteProperty 目标）。</summary>
        public static bool IsBacnetWritable(string objectType)
        {
            // Output and value object types count; the input types AI, BI and MSI do not.
            return objectType == "AO" || objectType == "BO" || objectType == "AV" || objectType == "BV"
                || objectType == "MSO" || objectType == "MSV" || objectType == "IV" || objectType == "PIV" || objectType == "LAV";
        }

        /// <summary>
        /// Result of FindTag: the tag, the register-type key of the section that holds it, and its
        /// channel.
        /// </summary>
        public class TagLocation
        {
            public TagConfig Tag;
            public string RegType;
            public ChannelInfo Channel;
        }

        /// <summary>按路径字符串查找 Modbus 标签（path = modbus.<通道名>.<标签名>）。不存在返回 null。</summary>
        public static TagLocation FindTag(GatewayConfig cfg, string path)
        {
            // Returns null for a missing config or a missing modbus section, and for any path not
            // starting with "modbus.".
            if (cfg == null || cfg.Modbus == null || !path.StartsWith("modbus.")) return null;
            string rest = path.Substring("modbus.".Length);
            // The split is at the first dot after the prefix, so the channel name has no dots and
            // the tag name is the rest. Example: "modbus.ch1.temp" gives channel "ch1" and tag
            // "temp". A dot at the start or end returns null.
            int last = rest.IndexOf('.');
            if (last <= 0 || last == rest.Length - 1) return null;
            string chName = rest.Substring(0, last);
            string tagName = rest.Substring(last + 1);
            // Channels are rebuilt on every call with a null result, so no duplicate-name errors
            // are recorded here.
            var channels = BuildChannels(cfg, null);
            foreach (var ch in channels)
            {
                // Duplicate channel names are possible, so every channel with the name is searched
                // in list order.
                if (ch.Name != chName) continue;
                if (ch.Registers == null) continue;
                foreach (var type in TagTypes.All)
                {
                    var sec = ch.Registers.Get(type);
                    if (sec == null || sec.Tags == null) continue;
                    foreach (var tag in sec.Tags)
                    {
                        if (tag == null) continue;
                        // The first tag with the name in TagTypes.All order wins.
                        if (tag.Name == tagName)
                            return new TagLocation { Tag = tag, RegType = type, Channel = ch };
                    }
                }
            }
            return null;
        }

        /// <summary>按路径字符串查找 BACnet 对象（path = bacnet.<类型>.<实例>）。不存在返回 null。</summary>
        public static BacnetObjectConfig FindBacnetObject(GatewayConfig cfg, string path)
        {
            // Expects "bacnet.<type>.<instance>". Example: "bacnet.AV.3" gives type "AV" and
            // instance 3. A non-integer instance part returns null.
            if (cfg == null || cfg.Bacnet == null || cfg.Bacnet.Objects == null) return null;
            if (!path.StartsWith("bacnet.")) return null;
            string rest = path.Substring("bacnet.".Length);
            int dot = rest.IndexOf('.');
            if (dot <= 0) return null;
            string objType = rest.Substring(0, dot);
            int instance;
            if (!int.TryParse(rest.Substring(dot + 1), out instance)) return null;
            foreach (var o in cfg.Bacnet.Objects)
            {
                if (o == null) continue;
                // The object type comparison is case-sensitive; the first object matching both
                // type and instance is returned.
                if (o.Object == objType && o.Instance == instance) return o;
            }
            return null;
        }

        // ---- BACnet 段 ----

        static void CheckBacnet(GatewayConfig cfg, List<ChannelInfo> channels, ProductModel model, ValidationResult r)
        {
            // A missing bacnet section warns only when a model is given and that model has BACnet.
            if (cfg.Bacnet == null)
            {
                if (model != null && model.HasBacnet)
                    r.Warnings.Add("未配置 bacnet 节（BACnet 从站禁用）");
                return;
            }
            var b = cfg.Bacnet;
            // The device id must lie in 0..4194302.
            if (b.DeviceId < 0 || b.DeviceId > 4194302) r.Errors.Add("BACnet device_id 超出 0..4194302");
            if (b.Objects == null) return;
            var nameSeen = new HashSet<string>();
            var instSeen = new Dictionary<string, string>();
            foreach (var o in b.Objects)
            {
                if (o == null) continue;
                string label = "BACnet " + o.Object + "." + o.Instance + " \"" + o.Name + "\"";
                // An unknown object type is reported once, and all other checks for that object
                // are skipped.
                if (!IsKnownBacnetObject(o.Object)) { r.Errors.Add(label + ": 对象类型非法 \"" + o.Object + "\""); continue; }
                // 对象+实例去重
                string key = o.Object + "." + o.Instance;
                if (instSeen.ContainsKey(key))
                    r.Errors.Add(label + ": 对象+实例重复（" + instSeen[key] + "）");
                else instSeen[key] = "\"" + o.Name + "\"";
                // Each type allows instances 0..limit-1, with 256 as the default unless
                // object_limits overrides it. With limit 256, instance 255 passes and 256 fails.
                int limit = 256;
                if (b.ObjectLimits != null && b.ObjectLimits.ContainsKey(o.Object)) limit = b.ObjectLimits[o.Object];
                if (o.Instance < 0 || o.Instance >= limit)
                    r.Errors.Add(label + ": 实例超出 object_limits." + o.Object + "=" + limit);
                // At most one name error per object: missing, then invalid, then duplicate. Names
                // must be unique across all object types.
                if (string.IsNullOrEmpty(o.Name)) r.Errors.Add(label + ": 缺少名称");
                else if (!PathResolver.IsValidName(o.Name)) r.Errors.Add(label + ": 名称含非法字符 '.'");
                else if (!nameSeen.Add(o.Name)) r.Errors.Add(label + ": 名称重复");
                if (!BacnetTypeMatches(o.Object, o.Type))
                    r.Errors.Add(label + ": type \"" + o.Type + "\" 与对象类型不匹配（期望 " + ExpectedTypes(o.Object) + "）");
                if (o.Init != null && !DataTypes.InitInRange(o.Type, o.Init.Value))
                    r.Errors.Add(label + ": 初值超出类型范围");
                // Units are optional; a given unit must be in BacnetUnits, compared without regard
                // to case.
                if (!string.IsNullOrEmpty(o.Units) && !IsKnownBacnetUnit(o.Units))
                    r.Errors.Add(label + ": units 不识别 \"" + o.Units + "\"");
                // The src checks stop at the first failure in this order: syntax, a bacnet.* loop,
                // a missing reference, type compatibility. A read-only source on an output or
                // value object only warns.
                if (!string.IsNullOrEmpty(o.Src))
                {
                    if (!PathResolver.IsPathSyntaxValid(o.Src)) r.Errors.Add(label + ": src 路径语法错误 \"" + o.Src + "\"");
                    else if (o.Src.StartsWith("bacnet.")) r.Errors.Add(label + ": src 不允许指向 bacnet.*（禁回环）");
                    else
                    {
                        var src = PathResolver.Resolve(cfg, o.Src);
                        if (src == null) r.Errors.Add(label + ": src 引用不存在 \"" + o.Src + "\"");
                        // 类型兼容：每个 BACnet 引用点强校验
                        else if (src.Type != null && !BacnetSourceTypeMatches(o.Object, src.Type))
                            r.Errors.Add(label + ": src 类型 " + src.Type + " 与 " + o.Object + " 不兼容（源需为 " + ExpectedSourceTypes(o.Object) + "）");
                        else if (IsBacnetOutputOrValue(o.Object) && !IsWritable(cfg, o.Src))
                            r.Warnings.Add(label + ": 输出/值对象绑定了只读源——外部写入会被网关拒绝回滚（建议改绑读写点，或改用 AI/BI/MSI 做只读展示）");
                        // src_type 快照一致性（源类型变化后提示漂移）
                        if (src != null && src.Type != null && !string.IsNullOrEmpty(o.SrcType) && src.Type != o.SrcType)
                            r.Warnings.Add(label + ": src_type 快照 \"" + o.SrcType + "\" 与当前源类型 \"" + src.Type + "\" 不一致（源类型已变化，请复核映射）");
                    }
                }
            }
        }

        /// <summary>
        /// The twelve object types the validator accepts; any other value is an error in
        /// CheckBacnet.
        /// </summary>
        public static bool IsKnownBacnetObject(string obj)
        {
            return obj == "AI" || obj == "AO" || obj == "AV"
                || obj == "BI" || obj == "BO" || obj == "BV"
                || obj == "MSI" || obj == "MSO" || obj == "MSV"
                || obj == "IV" || obj == "PIV" || obj == "LAV";
        }

        public static bool IsBacnetOutputOrValue(string obj)
        {
            return obj == "AO" || obj == "BO" || obj == "AV"
                || obj == "BV" || obj == "MSO" || obj == "MSV"
                || obj == "IV" || obj == "PIV" || obj == "LAV";
        }

        /// <summary>
        /// Checks the object's declared type; an unknown object type matches nothing.
        /// </summary>
        public static bool BacnetTypeMatches(string obj, string type)
        {
            switch (obj)
            {
                case "AI": case "AO": case "AV":
                    return type == "float32" || type == "float64";
                case "BI": case "BO": case "BV":
                    return type == "bool";
                case "MSI": case "MSO": case "MSV":
                    return type == "uint32" || type == "int32";
                case "IV": return type == "int32";
                case "PIV": return type == "uint32";
                case "LAV": return type == "float64";
            }
            return false;
        }

        /// <summary>源标签类型 → BACnet 对象类型兼容矩阵。与 BacnetTypeMatches 语义相同但输入是源类型。</summary>
        public static bool BacnetSourceTypeMatches(string obj, string type)
        {
            // Wider than BacnetTypeMatches for multistate, IV, PIV and LAV: 16-bit sources are
            // accepted. Example: a uint16 register may feed a PIV declared as uint32, and a
            // float32 source may feed a LAV declared as float64.
            switch (obj)
            {
                case "AI": case "AO": case "AV":
                    return type == "float32" || type == "float64";
                case "BI": case "BO": case "BV":
                    return type == "bool";
                case "MSI": case "MSO": case "MSV":
                    return type == "uint16" || type == "int16" || type == "uint32" || type == "int32";
                case "IV":
                    return type == "int16" || type == "uint16" || type == "int32";
                case "PIV":
                    return type == "uint16" || type == "uint32";
                case "LAV":
                    return type == "float32" || type == "float64";
            }
            return false;
        }

        /// <summary>
        /// Message text mirroring BacnetTypeMatches; "?" for an unknown object type.
        /// </summary>
        public static string ExpectedTypes(string obj)
        {
            switch (obj)
            {
                case "AI": case "AO": case "AV":
                    return "float32/float64";
                case "BI": case "BO": case "BV":
                    return "bool";
                case "MSI": case "MSO": case "MSV":
                    return "uint32/int32";
                case "IV": return "int32";
                case "PIV": return "uint32";
                case "LAV": return "float64";
            }
            return "?";
        }

        /// <summary>
        /// Only the object types whose source list is wider than their declared list override here;
        /// analog and binary fall back to ExpectedTypes because both lists are equal.
        /// </summary>
        public static string ExpectedSourceTypes(string obj)
        {
            switch (obj)
            {
                case "MSI": case "MSO": case "MSV":
                    return "uint16/int16/int32/uint32";
                case "IV": return "int16/uint16/int32";
                case "PIV": return "uint16/uint32";
                case "LAV": return "float32/float64";
            }
            return ExpectedTypes(obj);
        }

        public static bool IsKnownBacnetUnit(string unit)
        {
            // Linear case-insensitive scan, so "DegreesCelsius" and "degreesCelsius" are both
            // accepted.
            foreach (var u in BacnetUnits)
                if (string.Equals(u, unit, StringComparison.OrdinalIgnoreCase)) return true;
            return false;
        }

        /// <summary>写/重命名标签后扫描 bacnet.objects[].src 含该标签名的绑定是否类型冲突（提示不静默改）。tagName 为空则扫全部。</summary>
        public static System.Collections.Generic.List<string> FindBacnetTypeConflicts(GatewayConfig cfg, string tagName)
        {
            // Returns descriptions instead of filling a ValidationResult, and an empty list when
            // there is no bacnet object list.
            var result = new System.Collections.Generic.List<string>();
            if (cfg == null || cfg.Bacnet == null || cfg.Bacnet.Objects == null) return result;
            // Matches on ".<tagName>" at the end of src. Example: tagName "temp" matches
            // "modbus.ch1.temp" and "virtual.temp" but not "modbus.ch1.room_temp". With an empty
            // tagName every object with a src is checked.
            string needle = "." + tagName;
            foreach (var o in cfg.Bacnet.Objects)
            {
                if (o == null || string.IsNullOrEmpty(o.Src)) continue;
                if (!string.IsNullOrEmpty(tagName) && !o.Src.EndsWith(needle)) continue;
                // Sources whose type cannot be resolved are skipped, not reported.
                string t = PathResolver.ResolveType(cfg, o.Src);
                if (t != null && !BacnetSourceTypeMatches(o.Object, t))
                    result.Add(o.Src + " → " + t + "（期望 " + ExpectedSourceTypes(o.Object) + "）");
            }
            return result;
        }

        // ---- MQTT 段 ----

        static void CheckMqtt(GatewayConfig cfg, List<ChannelInfo> channels, ProductModel model, ValidationResult r)
        {
            // A missing or empty connector list warns only when a model is given and that model
            // has MQTT.
            if (cfg.Mqtt == null || cfg.Mqtt.Count == 0)
            {
                if (model != null && model.HasMqtt)
                    r.Warnings.Add("未配置 mqtt 节（不上报/不连接）");
                return;
            }
            // Connector names must be unique within the config; a missing name is reported without
            // the label, which would show an empty name.
            var connNames = new HashSet<string>();
            foreach (var c in cfg.Mqtt)
            {
                if (c == null) continue;
                string label = "MQTT 连接器 \"" + c.Name + "\"";
                if (string.IsNullOrEmpty(c.Name)) r.Errors.Add("MQTT 连接器缺少 name");
                else if (!connNames.Add(c.Name)) r.Errors.Add(label + ": 连接器名重复");
                // Protocol names are compared exactly, so case must match.
                if (c.Protocol != "MQTT" && c.Protocol != "Ali" && c.Protocol != "OneNet" && c.Protocol != "Huawei")
                    r.Errors.Add(label + ": protocol 非法 \"" + c.Protocol + "\"");
                // payloadFormat 2 is the script format: it requires reportJS, and writeJS is only
                // used with it.
                if (c.PayloadFormat < 1 || c.PayloadFormat > 5) r.Errors.Add(label + ": payloadFormat 非法（1..5）");
                if (c.PayloadFormat == 2 && string.IsNullOrEmpty(c.ReportJs)) r.Errors.Add(label + ": payloadFormat=2 必须配置 reportJS");
                if (c.PayloadFormat != 2 && !string.IsNullOrEmpty(c.WriteJs))
                    r.Warnings.Add(label + ": writeJS 仅 payloadFormat=2 生效，已忽略");
                // Qos outside 0..2 only warns because it is clamped; an OneNet connector with qos
                // 3 gets both qos warnings.
                if (c.Qos < 0 || c.Qos > 2) r.Warnings.Add(label + ": qos 超出 0..2，钳位");
                if (c.Protocol == "OneNet" && c.Qos > 1) r.Warnings.Add(label + ": OneNet qos 仅 0..1，钳位 1");
                if (c.KeepAliveInterval <= 0) r.Warnings.Add(label + ": keepAliveInterval ≤ 0，钳位 60");
                // 平台协议必填产品三元组/凭据
                if (c.Protocol == "MQTT" && string.IsNullOrEmpty(c.Ip)) r.Errors.Add(label + ": MQTT 协议必须配置 ip");
                if (c.Protocol == "Ali" || c.Protocol == "OneNet")
                {
                    if (string.IsNullOrEmpty(c.ProductKey)) r.Errors.Add(label + ": " + c.Protocol + " 缺少 productKey");
                    if (string.IsNullOrEmpty(c.DeviceName)) r.Errors.Add(label + ": " + c.Protocol + " 缺少 deviceName");
                    if (string.IsNullOrEmpty(c.DeviceSecret)) r.Errors.Add(label + ": " + c.Protocol + " 缺少 deviceSecret");
                }
                else if (c.Protocol == "Huawei")
                {
                    if (string.IsNullOrEmpty(c.Username)) r.Errors.Add(label + ": Huawei 缺少 username（设备 ID）");
                    if (string.IsNullOrEmpty(c.Password)) r.Errors.Add(label + ": Huawei 缺少 password（设备密钥）");
                    if (string.IsNullOrEmpty(c.ServiceId)) r.Errors.Add(label + ": Huawei 缺少 serviceId");
                }
                // reportJS / writeJS 语法（括号/引号/花括号配平）
                if (!string.IsNullOrEmpty(c.ReportJs))
                {
                    string err = CheckJsSyntax(c.ReportJs);
                    if (err != null) r.Errors.Add(label + ": reportJS 语法错误（" + err + "）");
                }
                if (!string.IsNullOrEmpty(c.WriteJs))
                {
                    string err = CheckJsSyntax(c.WriteJs);
                    if (err != null) r.Errors.Add(label + ": writeJS 语法错误（" + err + "）");
                }
                // SSL ca 配对
                if (c.Ssl != null && c.Ssl.Enable && c.Ssl.Verify && string.IsNullOrEmpty(c.Ssl.CaB64))
                    r.Errors.Add(label + ": ssl.enable 且 verify 时必须提供 ca_b64");
                // will topic 必填（enable=true）
                if (c.Will != null && c.Will.Enable != null && c.Will.Enable.Value && string.IsNullOrEmpty(c.Will.Topic))
                    r.Errors.Add(label + ": will.enable=true 必须配置 will.topic");
                // alias 路径语法
                if (c.Alias != null)
                {
                    // Alias keys are paths and so are already unique as dictionary keys. mqttNames
                    // makes the alias values, the MQTT property names, unique within the
                    // connector.
                    var mqttNames = new Dictionary<string, string>();
                    foreach (var kv in c.Alias)
                    {
                        string where = label + " alias \"" + kv.Key + "\"";
                        if (!PathResolver.IsPathSyntaxValid(kv.Key)) r.Errors.Add(where + ": 路径语法错误");
                        else if (PathResolver.Resolve(cfg, kv.Key) == null) r.Errors.Add(where + ": 路径解析失败");
                        if (string.IsNullOrEmpty(kv.Value))
                            r.Errors.Add(where + ": MQTT属性名为空");
                        else if (mqttNames.ContainsKey(kv.Value))
                            r.Errors.Add(where + ": 多个路径映射到同一MQTT属性名 \"" + kv.Value + "\"");
                        else mqttNames[kv.Value] = kv.Key;
                    }
                }
                // Groups are checked per connector; topic and name uniqueness never spans
                // connectors.
                CheckGroups(cfg, c, r);
            }
        }

        static void CheckGroups(GatewayConfig cfg, MqttConnector c, ValidationResult r)
        {
            string cl = "MQTT 连接器 \"" + c.Name + "\"";
            if (c.Groups == null) return;
            // These sets span all groups of one connector, so topics and write topics must be
            // unique across its groups.
            var subTopics = new HashSet<string>();
            var writeTopics = new HashSet<string>();
            var nameOwners = new Dictionary<string, string>();
            for (int gi = 0; gi < c.Groups.Count; gi++)
            {
                var g = c.Groups[gi];
                if (g == null) continue;
                // Groups are numbered from 1 in messages.
                string gl = cl + " 数据组" + (gi + 1);
                // Only plain MQTT uses the configured topics; the platform protocols ignore them
                // and only warn when they are set.
                if (c.Protocol == "MQTT")
                {
                    if (string.IsNullOrEmpty(g.Topic)) r.Errors.Add(gl + ": protocol=MQTT 的组必须配置 topic");
                    else if (!subTopics.Add(g.Topic)) r.Errors.Add(gl + ": 组 topic 重复 \"" + g.Topic + "\"");
                    if (!string.IsNullOrEmpty(g.WriteTopic))
                    {
                        if (!writeTopics.Add(g.WriteTopic)) r.Errors.Add(gl + ": 组 writeTopic 重复 \"" + g.WriteTopic + "\"");
                    }
                    else r.Warnings.Add(gl + ": 未配置 writeTopic（本组无下行）");
                }
                else
                {
                    if (!string.IsNullOrEmpty(g.Topic)) r.Warnings.Add(gl + ": 平台协议 topic 由云端固定，显式配置已忽略");
                    if (!string.IsNullOrEmpty(g.WriteTopic)) r.Warnings.Add(gl + ": 平台协议 writeTopic 使用缺省命令主题，显式配置已忽略");
                }
                // The strategy must be exactly "on_change" or "periodic", and only periodic needs
                // a positive period_s.
                if (g.Strategy != "on_change" && g.Strategy != "periodic") r.Errors.Add(gl + ": strategy 非法 \"" + g.Strategy + "\"");
                if (g.Strategy == "periodic")
                {
                    if (g.PeriodS == null || g.PeriodS <= 0) r.Errors.Add(gl + ": periodic 组必须配置 period_s > 0");
                }
                else if (g.PeriodS != null) r.Warnings.Add(gl + ": on_change 组的 period_s 已忽略");
                // A group without points warns and skips the per-point checks.
                if (g.Points == null || g.Points.Count == 0) { r.Warnings.Add(gl + ": points 为空（该组不发）"); continue; }
                var mqttPointNames = new HashSet<string>();
                foreach (var p in g.Points)
                {
                    if (p == null) continue;
                    string pl = gl + " 点 \"" + p.Src + "\"";
                    if (string.IsNullOrEmpty(p.Src) || !PathResolver.IsPathSyntaxValid(p.Src))
                    { r.Errors.Add(pl + ": src 路径语法错误"); continue; }
                    var loc = PathResolver.Resolve(cfg, p.Src);
                    // An unresolved src is an error unless the model is known, lacks BACnet and
                    // the src is bacnet.*. CheckModel reports those cases, so they are not
                    // reported twice.
                    if (loc == null && (model2 == null || model2.HasBacnet || !p.Src.StartsWith("bacnet.")))
                        r.Errors.Add(pl + ": src 引用不存在");
                    if (p.Deadband != null && p.Deadband < 0) r.Errors.Add(pl + ": deadband 不能为负");
                    // The effective property name follows ResolveExternalName, so checking for
                    // duplicates here sees the same names as the payload.
                    string eff = ResolveExternalName(cfg, c, g, p);
                    // At most one name outcome per point: an empty name or a duplicate in the same
                    // group is an error. A duplicate in an earlier group of the connector only
                    // warns, otherwise the group is recorded as the name's owner.
                    if (string.IsNullOrEmpty(eff))
                        r.Errors.Add(pl + ": MQTT属性名为空");
                    else if (!mqttPointNames.Add(eff))
                        r.Errors.Add(gl + ": 同组内MQTT属性名重复 \"" + eff + "\"");
                    else if (nameOwners.ContainsKey(eff))
                        r.Warnings.Add(gl + ": MQTT属性名 \"" + eff + "\" 与 " + nameOwners[eff] + " 重复（跨组同名下行歧义拒写）");
                    else nameOwners[eff] = gl;
                }
            }
        }

        /// <summary>点的外部 MQTT 属性名：alias > 显式 name > bacnet 对象名 > Src 末段兜底。</summary>
        public static string ResolveExternalName(GatewayConfig cfg, MqttConnector c, MqttGroupConfig g, MqttPointConfig p)
        {
            if (p == null) return null;
            // An alias must match the full src exactly and takes priority over everything else.
            if (c != null && c.Alias != null && p.Src != null && c.Alias.ContainsKey(p.Src))
                return c.Alias[p.Src];
            if (!string.IsNullOrEmpty(p.Name)) return p.Name;
            if (string.IsNullOrEmpty(p.Src)) return null;
            // bacnet.<类型>.<实例> 优先用名称而不是数字，避免 JSON 属性名与最新值字典键对不上。
            if (cfg != null && cfg.Bacnet != null && cfg.Bacnet.Objects != null && p.Src.StartsWith("bacnet."))
            {
                var s = p.Src.Split('.');
                int inst;
                if (s.Length == 3 && int.TryParse(s[2], out inst))
                    foreach (var o in cfg.Bacnet.Objects)
                        if (o != null && o.Object == s[1] && o.Instance == inst && !string.IsNullOrEmpty(o.Name))
                            return o.Name;
            }
            // Fallback to the last path segment: "modbus.ch1.temp" yields "temp", and a src
            // without dots yields itself.
            var parts = p.Src.Split('.');
            return parts[parts.Length - 1];
        }

        // ---- 型号裁剪提示 ----

        static void CheckModel(GatewayConfig cfg, ProductModel model, ValidationResult r)
        {
            // Assigns the same model that Validate already stored; a null model skips all model
            // checks.
            model2 = model;
            if (model == null) return;
            // Each section key the model does not support adds one warning; PeekTrimmed decides
            // the keys.
            var trimmed = ConfigIO.PeekTrimmed(cfg, model);
            foreach (var key in trimmed)
                r.Warnings.Add("当前型号 " + model.Name + " 不支持 " + key + " 节，写入设备/保存时将裁剪（§10.4）");
            // 无 BACnet 但映射引用了 bacnet.*（多是手改文件所致）
            if (!model.HasBacnet && cfg.Mqtt != null)
            {
                foreach (var c in cfg.Mqtt)
                {
                    if (c == null || c.Groups == null) continue;
                    foreach (var g in c.Groups)
                    {
                        if (g == null || g.Points == null) continue;
                        foreach (var p in g.Points)
                        {
                            if (p != null && p.Src != null && p.Src.StartsWith("bacnet."))
                                r.Errors.Add("MQTT 连接器 \"" + c.Name + "\" 点 \"" + p.Src + "\": 当前型号无 BACnet，bacnet.* 引用失败（§10.4）");
                        }
                    }
                }
            }
        }

        /// <summary>轻量 JS 语法校验：跳过字符串与注释内的内容，检查花括号 / 小括号 / 方括号 / 引号是否配平。返回 null 表示通过。</summary>
        public static string CheckJsSyntax(string js)
        {
            // A null script passes. Each bracket kind has its own depth counter. Brackets inside
            // strings, template literals and comments are not counted.
            if (js == null) return null;
            int braceD = 0, parenD = 0, bracketD = 0;
            char quote = '\0';
            bool esc = false, lineComment = false, blockComment = false;
            for (int i = 0; i < js.Length; i++)
            {
                char c = js[i];
                // Past the end the lookahead is '\0', so the last character never starts or ends a
                // comment.
                char n = i + 1 < js.Length ? js[i + 1] : '\0';
                if (lineComment) { if (c == '\n') lineComment = false; continue; }
                if (blockComment) { if (c == '*' && n == '/') { blockComment = false; i++; } continue; }
                if (quote != '\0')
                {
                    // Inside a string a backslash escapes the next character, so \" does not close
                    // a double-quoted string.
                    if (esc) esc = false;
                    else if (c == '\\') esc = true;
                    else if (c == quote) quote = '\0';
                    continue;
                }
                if (c == '/' && n == '/') { lineComment = true; i++; continue; }
                if (c == '/' && n == '*') { blockComment = true; i++; continue; }
                if (c == '\'' || c == '"' || c == '`') { quote = c; continue; }
                // A closer without an opener fails at once. Example: "f(a) }" drops braceD to -1
                // at '}' and returns the extra-'}' message.
                if (c == '{') braceD++;
                else if (c == '}') { braceD--; if (braceD < 0) return "多余的 '}'"; }
                else if (c == '(') parenD++;
                else if (c == ')') { parenD--; if (parenD < 0) return "多余的 ')'"; }
                else if (c == '[') bracketD++;
                else if (c == ']') { bracketD--; if (bracketD < 0) return "多余的 ']'"; }
            }
            // At the end only the first problem found is reported, in this order: open string,
            // open block comment, then brace, paren and bracket balance. An open line comment at
            // the end is not an error.
            if (quote != '\0') return "字符串引号未闭合";
            if (blockComment) return "块注释未闭合";
            if (braceD != 0) return "花括号不配平";
            if (parenD != 0) return "圆括号不配平";
            if (bracketD != 0) return "方括号不配平";
            return null;
        }

        // BACnet engineering units（不区分大小写比较）
        static readonly string[] BacnetUnits = new string[]
        {
            "noUnits", "amperes", "amperesPerMeter", "amperesPerSquareMeter", "ampereSquareMeters",
            "bar", "becquerels", "becquerelsPerKilogram", "britishThermalUnits", "britishThermalUnitsPerDegreeFahrenheit",
            "britishThermalUnitsPerDegreeRankine", "britishThermalUnitsPerHour", "britishThermalUnitsPerPound", "britishThermalUnitsPerSecond",
            "bushels", "centimeters", "centimetersOfMercury", "centimetersOfWater", "cubicFeet", "cubicFeetPerDay",
            "cubicFeetPerHour", "cubicFeetPerMinute", "cubicFeetPerSecond", "cubicMeters", "cubicMetersPerHour",
            "cubicMetersPerKilogram", "cubicMetersPerMinute", "cubicMetersPerSecond", "days", "decibels", "decibelsMillivolt",
            "decibelsVolt", "degreesAngular", "degreesCelsius", "degreesKelvin", "degreesFahrenheit", "degreesRankine",
            "degreesDayCelsius", "degreesDayFahrenheit", "deltaDegreesFahrenheit", "deltaDegreesKelvin", "deltaDegreesRankine",
            "electricCharge", "electricChargeDensity", "electricFieldStrength", "electricFluxDensity", "energy",
            "energyGramsOfOilEquivalent", "energyKilogramsOfOilEquivalent", "energyKilowattHours", "energyMegawattHours",
            "exaJoules", "farads", "feet", "footCandles", "footLamberts", "gallons", "gallonsPerMinute", "gallonsPerHour",
            "gauss", "gilberts", "grams", "gramsPerCubicMeter", "gramsPerGram", "gramsPerKilogram", "gramsPerLiter",
            "gramsPerMilliliter", "gray", "hectopascals", "henries", "hertz", "horsepower", "hours", "hundredthsSeconds",
            "imperialGallons", "imperialGallonsPerMinute", "inches", "inchesOfMercury", "inchesOfWater", "joules",
            "joulesPerDegreeKelvin", "joulesPerKilogram", "joulesPerKilogramDegreeKelvin", "joulesPerSecond",
            "joulesPerSquareCentimeter", "joulesPerSquareMeter", "kelvinDegreeHours", "kiloamperes", "kilobecquerels",
            "kilobritishThermalUnits", "kilocuries", "kilograms", "kilogramsPerCubicMeter", "kilogramsPerHour",
            "kilogramsPerKilogram", "kilogramsPerLiter", "kilogramsPerMinute", "kilogramsPerSecond",
            "kilojoulesPerDegreeKelvin", "kilojoulesPerKilogram", "kilojoulesPerKilogramDegreeKelvin",
            "kilojoulesPerSquareMeter", "kiloOhms", "kiloPascals", "kilovars", "kilovarsPerHour", "kilovoltAmperes",
            "kilovoltAmperesHour", "kilovoltAmperesReactiveHour", "kilovolts", "kilowatts", "kilowattHours",
            "kilowattHoursPerSquareFoot", "kilowattHoursPerSquareMeter", "kilowattsPerSquareMeter", "knots", "liters",
            "litersPerHour", "litersPerKilogram", "litersPerMinute", "litersPerSecond", "lumens", "luxes", "megaamperes",
            "megabecquerels", "megabritishThermalUnits", "megacuries", "megagrams", "megajoules", "megajoulesPerDegreeKelvin",
            "megajoulesPerKilogram", "megajoulesPerSquareMeter", "megaOhms", "megapascals", "megavars", "megavoltAmperes",
            "megavolts", "megawatts", "megawattHours", "meters", "metersPerHour", "metersPerMinute", "metersPerSecond",
            "milliamperes", "millibar", "millibars", "milligrams", "milligramsPerKilogram", "milliliters", "millimeters",
            "millimetersOfMercury", "millimetersOfWater", "milliohms", "millipascals", "milliSeconds", "millivolts",
            "milliwatts", "milliwattsPerSquareMeter", "minutes", "months", "nanoFarads", "nephelometricTurbidityUnits",
            "newtonMeters", "newtons", "newtonsPerSquareMeter", "ohms", "ohmMeter", "partsPerBillion", "partsPerMillion",
            "pascals", "pascalSeconds", "percent", "percentObscurationPerFoot", "percentObscurationPerMeter",
            "percentRelativeHumidity", "perHour", "perMinute", "perSecond", "picoFarads", "poise", "pounds",
            "poundsForcePerSquareInch", "poundsPerHour", "poundsPerPound", "powerFactor", "psi", "radians", "radiansPerSecond",
            "revolutionsPerMinute", "seconds", "siemens", "sieverts", "squareCentimeters", "squareFeet", "squareInches",
            "squareMeters", "squareMiles", "squareMillimeters", "terajoules", "terawatts", "terawattHours", "tesla",
            "therms", "tonnes", "tonnesPerHour", "tons", "tonsPerHour", "torr", "volts", "watts", "wattsPerSquareFoot",
            "wattsPerSquareMeter", "wattsPerSquareMeterDegreeKelvin", "webers", "weeks", "year"
        };
    }
}
