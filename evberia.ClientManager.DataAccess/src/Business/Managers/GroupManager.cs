/*
 * Reads and edits groups and their terminals, and keeps a group's content selection in step with
 * its terminals' local clocks. Most methods pass one DbRequests command to DbManager. GetGroup and
 * GetGroupTerminals first run UpdateGroupContent, so reading a group or its terminals also writes
 * to the database. Time calculations map each terminal's stored zone index to a local time through
 * TimeZoneHelper.
 */
using System;
using System.Collections;
using evberia.ClientManager.DataAccess.Business.Entities;
using evberia.ClientManager.DataAccess.MsSqlBroker;

namespace evberia.ClientManager.DataAccess.Business.Managers
{
    public class GroupManager
    {
        public bool IsInstallationNextContentInProgress(int groupID)
        {
            // Gather all Time Zone for given group of terminals
            Helpers.TimeZoneHelper helper = new Helpers.TimeZoneHelper();
            ICollection zoneIdxes = GetGroupTimeZoneIndexes(groupID);
            // Starts low above and high below any real time, so an empty zone list leaves low
            // after high and the check below returns false.
            DateTime low = DateTime.MaxValue;
            DateTime high = DateTime.MinValue;
            foreach (TerminalTimeZone index in zoneIdxes)
            {
                DateTime curTime = helper.GetCurrentTimeByTimeZoneIndex(index.TimeZoneIndex);
                if (curTime < low)
                    low = curTime;
                if (curTime > high)
                    high = curTime;
            }
            // GetGroup also runs UpdateGroupContent, so NextContentID is read after that update.
            Entities.Group curGroup = GetGroup(groupID);
            if (curGroup == null)
                return false;
            AssignmentManager aM = new AssignmentManager();
            Assignment nextA = aM.GetAssignment(curGroup.NextContentID);
            if (nextA == null)
                return false;
            // True when some terminals have reached the play time and others have not. Example:
            // local times from 09:00 to 11:00 with a PlayTime of 10:00 give true, while a PlayTime
            // of 09:00 gives false because low must be strictly earlier. A single terminal, where
            // low equals high, always gives false.
            return low < nextA.PlayTime && nextA.PlayTime <= high;
        }

        public void UpdateGroupContent(int groupID)
        {
            // Gather all Time Zone for given group of terminals
            Helpers.TimeZoneHelper helper = new Helpers.TimeZoneHelper();
            ICollection zoneIdxes = GetGroupTimeZoneIndexes(groupID);
            // Keeps the earliest local time across the group's terminals, that is, the clock
            // furthest behind. With no terminal zones, the command receives DateTime.MaxValue.
            DateTime now = DateTime.MaxValue;
            foreach (TerminalTimeZone index in zoneIdxes)
            {
                DateTime curTime = helper.GetCurrentTimeByTimeZoneIndex(index.TimeZoneIndex);
                if (curTime < now)
                    now = curTime;
            }

            // Update group entry
            DbManager.ExecuteNonQuery(DbRequests.CmdUpdateGroupCurrentNextContent(groupID,now));
        }

        public ICollection GetGroupTimeZoneIndexes(int groupID)
        {
            return DbManager.ExecuteQuery<TerminalTimeZone>(DbRequests.CmdGetGroupTimeZoneIndexes(groupID));
        }

        public ICollection GetGroups(int customerID)
        {
            return DbManager.ExecuteQuery<Group>(DbRequests.CmdGetGroups(customerID));
        }

        public Group GetGroup(int groupID)
        {
            UpdateGroupContent(groupID);
            IList res = DbManager.ExecuteQuery<Group>(DbRequests.CmdGetGroup(groupID));
            if (res == null || res.Count <= 0)
                return null;

            return res[0] as Group;
        }

        public int GetTerminalTimeZoneIndex(string terminalID)
        {
            // The scalar is later passed to TimeZoneHelper, where a negative index falls back to
            // server time.
            return DbManager.ExecuteScalar<int>(DbRequests.CmdGetTerminalTimeZoneIndex(terminalID));
        }

        public ICollection GetGroupTerminals(int groupID)
        {
            UpdateGroupContent(groupID);
            return DbManager.ExecuteQuery<GroupTerminal>(DbRequests.CmdGetGroupTerminals(groupID));
        }

        public Group GetGroupForTerminal(string terminalID)
        {
            // A null or empty id returns null without querying.
            if(string.IsNullOrEmpty(terminalID))
                return null;

            IList res = DbManager.ExecuteQuery<Group>(DbRequests.CmdGetGroupForTerminal(terminalID));
            if(res == null || res.Count <= 0)
                return null;
            
            return res[0] as Group;
        }

        public int AddTerminalToGroup(int groupID, string terminalID)
        {
            return DbManager.ExecuteNonQuery(DbRequests.CmdAddTerminalToGroup(groupID, terminalID));
        }

        public int DeleteTerminalFromGroup(int groupID, string terminalID)
        {
            return DbManager.ExecuteNonQuery(DbRequests.CmdDeleteTerminalFromGroup(groupID, terminalID));
        }

        public int DeleteAllTerminalsFromGroup(int groupID)
        {
            return DbManager.ExecuteNonQuery(DbRequests.CmdDeleteAllTerminalsFromGroup(groupID));
        }

        public Group AddGroup(string name, string description, int customerID)
        {
            // The add command returns rows; the first is taken as the new group, or null when none
            // come back.
            IList res = DbManager.ExecuteQuery<Group>(DbRequests.CmdAddGroup(name, description, customerID));
            if(res == null || res.Count <= 0)
                return null;

            return res[0] as Group;
        }

        public int UpdateGroup(int groupID, string name, string description)
        {
            return DbManager.ExecuteNonQuery(DbRequests.CmdUpdateGroup(groupID, name, description));
        }
        
        public ICollection GetGroupsOfAssignedPackage(int packageId)
        {
            return DbManager.ExecuteQuery<Group>(DbRequests.CmdGetGroupsOfAssignedPackage(packageId));            
        }
    }
}
