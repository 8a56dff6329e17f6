using System;
using System.Collections.Generic;

namespace BrariVio.LocationTracking
{
    /// <summary>
    /// A controller kept in the location layer and in project files; APList stays null until
    /// access points are known.
    /// </summary>
    [Serializable]
    public class ZalnoFen : DrawingObject
    {
        public string IPAddress;
        public string UserName;
        public string Password;
        public List<AP> APList;

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public ZalnoFen(string name, string ipAddress, string userName, string password)
        {
            this.name = name;
            IPAddress = ipAddress;
            UserName = userName;
            Password = password;
        }
    }
}
