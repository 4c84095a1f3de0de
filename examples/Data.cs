using System;
using System.Data;
using evberia.ClientManager.DataAccess.Business.Entities;
using evberia.ClientManager.DataAccess.Business.Helpers;
using evberia.ClientManager.DataAccess.Business.Managers;
using evberia.ClientManager.DataAccess.MsSqlBroker;

namespace Examples
{
    static partial class Program
    {
        // what the admin console does for a terminal (group, terminal in it, package, content now and next),
        // then what the content service answers that terminal; needs the database (evberia.ClientManager.DataAccess/db/start.sh)
        static int Data(string[] args)
        {
            const int customer = 1;
            const string terminal = "LOBBY-1";
            int zone = args.Length > 0 ? int.Parse(args[0]) : -1;
            using (IDbConnection c = DbConnectionHolder.GetDbConnection())
            {
                c.Open();   // the terminal row as registration writes it
                IDbCommand cmd = c.CreateCommand();
                cmd.CommandText = "INSERT INTO dbo.terminals (terminal_id, customer_id, time_zone_index) VALUES ('" + terminal + "', "
                    + customer + ", " + zone + ") ON CONFLICT (terminal_id) DO UPDATE SET time_zone_index = EXCLUDED.time_zone_index";
                cmd.ExecuteNonQuery();
            }
            GroupManager groups = new GroupManager();
            Group group = groups.AddGroup("Lobby", "screens in the lobby", customer);
            groups.AddTerminalToGroup(group.GroupID, terminal);
            PackageManager packages = new PackageManager();
            Package package = packages.GetPackage(customer, "welcome") ?? packages.AddPackage("welcome", customer, null, 3, false, "welcome loop");
            AssignmentManager assignments = new AssignmentManager();
            DateTime local = new TimeZoneHelper().GetCurrentTimeByTimeZoneIndex(zone);
            assignments.SetNextAssignment(group.GroupID, package.PackageID, local.AddMinutes(-10), local.AddMinutes(-1), true, 1);
            groups.GetGroup(group.GroupID);   // its play time has come: version 1 is now current
            assignments.SetNextAssignment(group.GroupID, package.PackageID, local, local.AddHours(1), true, 2);
            assignments.RiseForceUpdate(terminal, true);
            Console.WriteLine("group {0} \"{1}\": terminal {2}, time zone index {3}, local time {4:yyyy-MM-dd HH:mm}",
                group.GroupID, group.Name, terminal, zone, local);
            Assignment[] answer = assignments.CheckAvailableContentEx(customer, terminal);
            foreach (Assignment a in answer)
                Console.WriteLine(a == null ? "(none)" : string.Format("{0}: assignment {1}, package {2} \"{3}\" version {4}, download {5:yyyy-MM-dd HH:mm}, play {6:yyyy-MM-dd HH:mm}, run after download {7}, force update {8}",
                    a == answer[0] ? "play now" : "next", a.AssignmentID, a.PackageID, a.PackageName, a.PackageVersion, a.DownloadTime, a.PlayTime, a.RunAfterDownload, a.ForceUpdate));
            return 0;
        }
    }
}
