/*
 * Declares PDO type codes and a struct whose field order and fixed-size byte arrays mirror a C
 * structure holding one slave device's working configuration. The struct uses the default
 * sequential layout of C# structs, so reordering, adding or retyping any field shifts every later
 * offset that the C side reads. Byte arrays carry ByValArray attributes, so they are marshalled
 * inline at their SizeConst lengths rather than as pointers.
 */
using System;
using System.Runtime.InteropServices;  //SizeConst 

namespace IxsaNor
{
    /* --PDO列表１６进制格式文件中的PDO类型-- */
    [System.Serializable]
    public enum ECAT_PDO_TYPE : int
    {
        /// <summary>
        /// Values start at zero, so RPDO is 0 and TPDO is 1, held as int.
        /// </summary>
        RPDO = 0,
        TPDO,
    };

    /* -- 此数据结构定义要与 C 的需要使用到的结构体一致 -- */
    /* -- 此数据定义的是从机从站的工作配置              -- */
    [System.Serializable]
    public struct ECAT_SOEM_Device
    {
        /** 以下是描述设备名字、设备厂商、设备型号信息 */
        public UInt32 man;	//[创建工程配置时]从方案模板eni中拷贝，设备厂商的手册输入
        public UInt32 id;   //[创建工程配置时]从方案模板eni中拷贝，设备的手册输入
        /// <summary>
        /// Marshalled as exactly 41 inline bytes between id and Dtype.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 41)]
        public Byte[] name;//[创建工程配置时]从方案模板eni中拷贝，设备的手册输入
        public Byte Dtype;//[创建工程配置时]从方案模板eni中拷贝，决定设备厂商的手册输入
        /** 描述设备转换位数、方案配置下装后比较从方案模板提取出来的值是否匹配 */
        public UInt16 Ibits;	//方案配置下装时的用户在界面输入的值（从用户方案.cfg提取出来）与从方案模板eni中提取出来的值作比较
        public UInt16 Obits;	//同上
        /** 描述SM管理通道配置，方案配置下装后比较从方案模板提取出来的值是否匹配 */
        public UInt16 SM2a;		//方案配置下装时的用户在界面输入的值（从用户方案.cfg提取出来）与从方案模板eni中提取出来的值作比较
        public UInt32 SM2f;		//同上
        /// <summary>
        /// Two inline bytes placed between SM2f and SM3a.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public Byte[] nc1;
        public UInt16 SM3a;		//方案配置下装时的用户在界面输入的值（从用户方案.cfg提取出来）与从方案模板eni中提取出来的值作比较
        public UInt32 SM3f;		//同上
        public Byte FM0ac; //暂时未用
        public Byte FM1ac;  //暂时未用
        /** 描述是否DC伺服同步、方案配置下装后比较从方案模板提取出来的值是否匹配  */
        public Byte dc;		//方案配置下装时的用户在界面输入的值（从用户方案.cfg提取出来）与从方案模板eni中提取出来的值作比较
        /// <summary>
        /// One inline byte between dc and startNum.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1)]
        public Byte[] nc2;
        /** finsheConfigPdo时要使用，PDO统计计算值，通过finsheConfigPdo函数运算后填入相应变量 */
        public UInt16 startNum;
        public UInt16 inMapNum;
        public UInt16 outMapNum;
        /// <summary>
        /// Two inline bytes ending the struct. Changing any SizeConst alters the native size and
        /// every offset after it.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public Byte[] nc3;
    };

}
