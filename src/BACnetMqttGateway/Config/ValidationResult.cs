/*
 * Carries the error and warning messages of a configuration check; both lists start empty.
 */
using System.Collections.Generic;
using IxsaNor.BACnetMqttGateway.Model;

namespace IxsaNor.BACnetMqttGateway.Config
{
    /// <summary>
    /// 配置校验结果
    /// </summary>
    public class ValidationResult
    {
        public List<string> Errors = new List<string>();
        public List<string> Warnings = new List<string>();
    }
}
