/*
 * Decides which assignment a terminal should receive by loading its group, the group's current and
 * next assignments, and the group's terminal rows. The terminal's own row supplies the
 * force-update flag. That flag is copied onto the returned assignment and then cleared in the
 * database, so the next call sees it cleared. Reading the group's terminals runs
 * GroupManager.UpdateGroupContent as a side effect, and the Ex variant also runs it once more at
 * the end.
 */
using System;
using System.Collections;
using evberia.ClientManager.DataAccess.Business.Entities;
using evberia.ClientManager.DataAccess.MsSqlBroker;


namespace evberia.ClientManager.DataAccess.Business.Managers
{
    public class AssignmentManager
    {
        /// <summary>
        /// Returns the first row of the query, or null when there are no rows.
        /// </summary>
        public Assignment GetAssignment(int assignmentID)
        {
            IList res = DbManager.ExecuteQuery<Assignment>(DbRequests.CmdGetAssignment(assignmentID));
            if (res == null || res.Count <= 0)
                return null;

            return res[0] as Assignment;
        }

        public int SetNextAssignment(int groupID, int packageID, DateTime downloadTime, DateTime playTime, bool runAfterDownload,int packageVersion)
        {
            return DbManager.ExecuteNonQuery(DbRequests.CmdSetNextAssignment(groupID, packageID, downloadTime, playTime, runAfterDownload,packageVersion));
        }

        public int RiseForceUpdate(string terminalID, bool flag)
        {
            return DbManager.ExecuteNonQuery(DbRequests.CmdRiseForceUpdate(terminalID, flag));
        }

        // may return nil in case content not tracked on server yet
        public Assignment CheckAvailableContent(int customerID, string terminalID)
        {
            GroupManager groupManager = new GroupManager();

            Group group = groupManager.GetGroupForTerminal(terminalID);
            if(group != null)
            {   
                AssignmentManager aManager = new AssignmentManager();
                Assignment asn = aManager.GetAssignment(group.CurrentContentID);
                if (asn == null)
                    return null;

                ICollection terminals = groupManager.GetGroupTerminals(group.GroupID);
                // GetGroupTerminals runs UpdateGroupContent before listing the rows. The stored id
                // is trimmed but terminalID is compared as given, so an argument with padding
                // never matches and the method returns null.
                foreach(GroupTerminal t in terminals)
                {
                    // send ready to play content assignment
                    if(t.TerminalID.Trim() == terminalID)
                    {
                        // Content whose download time is unset or still ahead of the server's
                        // local clock is withheld, and the flag is then left untouched.
                        if(asn.DownloadTime == DateTime.MinValue || asn.DownloadTime > DateTime.Now)
                            return null;

                        asn.ForceUpdate = t.ForceUpdate;

                        // reset force update once downloader has obtained the data
                        if(t.ForceUpdate)
                           aManager.RiseForceUpdate(t.TerminalID, false);

                        return asn;
                    }
                }
            }

            return null;
        }

        // may return nil in case content not tracked on server yet
        public Assignment[] CheckAvailableContentEx(int customerID, string terminalID)
        {
            GroupManager groupManager = new GroupManager();

            Group group = groupManager.GetGroupForTerminal(terminalID);
            // Always two slots: the assignment to act on now and, when the current one is still in
            // force, the next one queued. With no group, both stay null.
            Assignment[] retval = new Assignment[2];
            if(group != null)
            {
                int timeZoneIndex = groupManager.GetTerminalTimeZoneIndex(terminalID);

                Helpers.TimeZoneHelper tzHelper = new Helpers.TimeZoneHelper();
                // now is the terminal's local time, not the server's, so play and download times
                // are judged in the terminal's zone.
                DateTime now = tzHelper.GetCurrentTimeByTimeZoneIndex(timeZoneIndex);

                AssignmentManager aManager = new AssignmentManager();
                Assignment asn = aManager.GetAssignment(group.CurrentContentID);
                Assignment asn_next = aManager.GetAssignment(group.NextContentID);
                // Example: with now at 10:00 and the next assignment's PlayTime at 09:30, the next
                // one has started and fills slot 0 alone. With a PlayTime of 10:30 it would sit in
                // slot 1 behind the current one.
                if(asn_next != null && asn_next.PlayTime <= now)
                {
                   retval[0] = asn_next;
                   retval[1] = null;
                }
                else
                {
                   retval[0] = asn;
                   retval[1] = asn_next;
                }
                
                if (retval[0] != null)
                {
                    ICollection terminals = groupManager.GetGroupTerminals(group.GroupID);
                    foreach (GroupTerminal t in terminals)
                    {
                        // send ready to play content assignment
                        if (t.TerminalID.Trim() == terminalID)
                        {
                            // Unlike CheckAvailableContent, a pending download does not empty the
                            // result; slot 0 is still returned, only without copying the
                            // terminal's flag.
                            if (retval[0].DownloadTime == DateTime.MinValue || retval[0].DownloadTime > now)
                                break;

                            retval[0].ForceUpdate = t.ForceUpdate;

                            // reset force update once downloader has obtained the data
                            if (!t.ForceUpdate)
                                break;

                            aManager.RiseForceUpdate(t.TerminalID, false);
                            break;
                        }
                    }
                }

                // Runs for every group found, whether or not slot 0 was filled.
                groupManager.UpdateGroupContent(group.GroupID);
             }

            return retval;
        }


    }
}
