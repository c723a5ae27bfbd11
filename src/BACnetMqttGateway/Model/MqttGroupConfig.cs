/*
 * Maps MQTT group, point, last-will and SSL settings to JSON keys with Newtonsoft.Json. The
 * ShouldSerializeX methods follow Newtonsoft's naming convention, so the serializer calls them to
 * decide whether to write each property. This keeps empty or unset optional fields out of the
 * saved JSON.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
namespace IxsaNor.BACnetMqttGateway.Model
{
    public class MqttGroupConfig
    {
        [JsonProperty("topic")]
        public string Topic { get; set; }

        [JsonProperty("writeTopic")]
        public string WriteTopic { get; set; }

        [JsonProperty("strategy")]
        public string Strategy { get; set; }

        [JsonProperty("period_s")]
        public int? PeriodS { get; set; }

        [JsonProperty("points")]
        public List<MqttPointConfig> Points { get; set; }

        public MqttGroupConfig()
        {
            // A new group starts with strategy "on_change" and an empty, non-null point list,
            // which callers can add to directly.
            Strategy = "on_change"; Points = new List<MqttPointConfig>();
        }
        /// <summary>
        /// A null or empty string both count as unset. A topic of "" is therefore dropped on save
        /// instead of being written back.
        /// </summary>
        public bool ShouldSerializeTopic() { return !string.IsNullOrEmpty(Topic); }
        public bool ShouldSerializeWriteTopic() { return !string.IsNullOrEmpty(WriteTopic); }
        /// <summary>
        /// The period is written only under the "periodic" strategy. If a group holds a period
        /// under "on_change", that period is lost the next time the group is saved.
        /// </summary>
        public bool ShouldSerializePeriodS() { return Strategy == "periodic" && PeriodS.HasValue; }
    }

    public class MqttPointConfig
    {
        [JsonProperty("src")]
        public string Src { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        /// <summary>
        /// A null deadband leaves the "deadband" key out entirely, so an unset deadband and zero
        /// stay distinct.
        /// </summary>
        [JsonProperty("deadband")]
        public double? Deadband { get; set; }

        public bool ShouldSerializeName() { return !string.IsNullOrEmpty(Name); }
        public bool ShouldSerializeDeadband() { return Deadband.HasValue; }
    }

    /// <summary>遗嘱（LWT）。</summary>
    public class MqttWillConfig
    {
        [JsonProperty("enable")]
        public bool? Enable { get; set; }

        [JsonProperty("topic")]
        public string Topic { get; set; }

        [JsonProperty("message")]
        public string Message { get; set; }

        [JsonProperty("qos")]
        public int? Qos { get; set; }

        [JsonProperty("retained")]
        public bool? Retained { get; set; }

        public bool ShouldSerializeTopic() { return !string.IsNullOrEmpty(Topic); }
        public bool ShouldSerializeMessage() { return !string.IsNullOrEmpty(Message); }
        /// <summary>
        /// QoS and retained are nullable, so "not configured" can be told apart from 0 or false.
        /// </summary>
        public bool ShouldSerializeQos() { return Qos.HasValue; }
        public bool ShouldSerializeRetained() { return Retained.HasValue; }
    }

    /// <summary>SSL/TLS。证书 PEM 的 Base64。</summary>
    public class MqttSslConfig
    {
        /// <summary>
        /// Enable and Verify have no ShouldSerialize check, so both are always written.
        /// </summary>
        [JsonProperty("enable")]
        public bool Enable { get; set; }

        [JsonProperty("verify")]
        public bool Verify { get; set; }

        [JsonProperty("ca_b64")]
        public string CaB64 { get; set; }

        [JsonProperty("cert_b64")]
        public string CertB64 { get; set; }

        [JsonProperty("key_b64")]
        public string KeyB64 { get; set; }

        [JsonProperty("key_password")]
        public string KeyPassword { get; set; }

        /// <summary>
        /// The constructor sets Verify to true. JSON that omits "verify" therefore keeps
        /// certificate verification on after deserialization.
        /// </summary>
        public MqttSslConfig() { Verify = true; }

        /// <summary>
        /// Each Base64 field is written only when non-empty. A config without client certificates
        /// saves with just the enable and verify flags.
        /// </summary>
        public bool ShouldSerializeCaB64() { return !string.IsNullOrEmpty(CaB64); }
        public bool ShouldSerializeCertB64() { return !string.IsNullOrEmpty(CertB64); }
        public bool ShouldSerializeKeyB64() { return !string.IsNullOrEmpty(KeyB64); }
        public bool ShouldSerializeKeyPassword() { return !string.IsNullOrEmpty(KeyPassword); }
    }
}
