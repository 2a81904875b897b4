/*
 * Carries the device ID, timestamp and app version that GenerateSecurityToken reads, each as a
 * plain property over a private field.
 */
using System;
using Newtonsoft.Json;

namespace BraraTor.Security
{
    class SecurityToken
    {
        private String deviceID;
        private DateTime timeStamp;
        private String appVersion;

        public String DeviceID
        {
            get { return this.deviceID; }
            set { this.deviceID = value; }
        }

        public DateTime TimeStamp
        {
            get { return this.timeStamp; }
            set { this.timeStamp = value; }
        }

        public String AppVersion
        {
            get { return this.appVersion; }
            set { this.appVersion = value; }
        }

        /// <summary>
        /// Returns Object's default text, which is the type's full name, not any field values.
        /// </summary>
        public override String ToString()
        {
            return base.ToString();
        }
    }
}
