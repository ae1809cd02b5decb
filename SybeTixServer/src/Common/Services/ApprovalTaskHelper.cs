/*
 * Extension methods over ApprovalTask that build, inspect and time its escalation levels.
 * CreateFirstApprovalLevel and CreateApprovalLevel copy a policy EscalationLevelDefinition into a
 * new EscalationLevel, compute its expiration with GetExpirationDate and hand it to
 * AddEscalationLevel, and AddReassignmentData then appends reassignment records to the current
 * level. Most readers go through GetCurrentLevel, which looks up the level numbered by the task's
 * EscalationLevelNumber, and report either that level's newest reassignment or its escalation
 * fields. GetConsolidatedEscalationCause and GetIsDelegatedProperty instead scan the levels by
 * index, starting from zero.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using SybeTixServer.Common.Services.Configuration;
using SybeTixServer.XmlObjects;

namespace SybeTixServer.Common.Services
{
    public static class ApprovalTaskHelper
    {
        #region Action/Status attribute helper methods for Approval Task

        /// <summary>
        /// Walks levels 0, 1, 2 and onward, and stops at the first index for which
        /// GetEscalationLevel returns null, so only an unbroken run starting at level 0 is
        /// examined. Example: levels with causes Timeout then OnDemand give Any, only Timeout gives
        /// Timeout, and no level with either cause (including no levels at all) gives null.
        /// </summary>
        public static string GetConsolidatedEscalationCause(this ApprovalTask task)
        {
            int escalationLevelCounter = 0;
            bool hasOnDemand = false;
            bool hasTimeout = false;
            EscalationLevel level;
            while (true)
            {
                level = task.GetEscalationLevel(escalationLevelCounter++);
                if (level == null)
                {
                    break;
                }

                if (level.EscalationCause == ApprovalEscalationCause.OnDemand)
                    hasOnDemand = true;

                if (level.EscalationCause == ApprovalEscalationCause.Timeout)
                    hasTimeout = true;
            }

            if (hasOnDemand && hasTimeout)
                return ApprovalEscalationCause.Any;

            if (hasOnDemand)
                return ApprovalEscalationCause.OnDemand;

            if (hasTimeout)
                return ApprovalEscalationCause.Timeout;

            return null;
        }

        /// <summary>
        /// Reports "true" when any level in the unbroken run from index 0 has at least one
        /// reassignment record, and null otherwise; it never returns "false", so a missing value
        /// stands for not delegated.
        /// </summary>
        public static string GetIsDelegatedProperty(this ApprovalTask task)
        {
            bool hasReassignment = false;

            int escalationLevelCounter = 0;
            EscalationLevel level;
            while (true)
            {
                level = task.GetEscalationLevel(escalationLevelCounter++);
                if (level == null)
                {
                    break;
                }

                if (level.Reassignment.Count > 0)
                    hasReassignment = true;
            }

            if (!hasReassignment)
                return null;

            return "true";
        }

        /// <summary>
        /// Returns information about the last reassignment or escalation of the current level.
        /// </summary>
        public static EscalationActionInfo GetLastActionInfo(this ApprovalTask task)
        {
            EscalationLevel level = task.GetCurrentLevel();
            if (level == null)
                return null;

            EscalationActionInfo result = new EscalationActionInfo();

            // The newest reassignment is the last list entry, because AddReassignmentData appends.
            // When one exists, it takes precedence over the level's own escalation data.
            int reAssignmentCounter = level.Reassignment.Count;
            if (reAssignmentCounter > 0)
            {
                ReassignmentData data = level.Reassignment[reAssignmentCounter - 1];
                result.Action = "Reassign";
                result.Reason = data.ReassignmentReason;
                result.DateTime = data.DateTime;
                result.Initiator = data.ReassignmentInitiator;
            }
            else
            {
                result.Action = "Escalate";
                result.Reason = level.EscalationReason;
                result.Initiator = level.EscalationInitiator;
                // CreateFirstApprovalLevel does not set EscalationDateTime, so for such a level
                // DateTime keeps whatever a new EscalationActionInfo starts with.
                if (level.EscalationDateTime.HasValue)
                    result.DateTime = level.EscalationDateTime.Value;
            }

            return result;
        }

        #endregion

        #region Timing helper methods for Approval Task

        /// <summary>
        /// Returns the future expiration time for the current level.
        /// </summary>
        public static DateTime? GetExpirationTime(this ApprovalTask task)
        {
            EscalationLevel level = task.GetCurrentLevel();
            if (level == null)
                return null;

            return level.ScheduledExpirationTime;
        }

        /// <summary>
        /// Returns TimeSpan.MaxValue when there is no current level or no expiration time, and a
        /// negative span once the expiration has passed. Because it subtracts DateTime.UtcNow, the
        /// result is only meaningful if the now passed to the level-creation methods was UTC.
        /// </summary>
        public static TimeSpan GetRemainingEscalationTime(this ApprovalTask task)
        {
            DateTime? expirationTime = task.GetExpirationTime();
            if (expirationTime == null)
                return TimeSpan.MaxValue;
            return expirationTime.Value - DateTime.UtcNow;
        }

        #endregion

        #region Escalation data helper methods for Approval Task

        /// <summary>
        /// Creates a new Escalation Level from the policy escalation level data.
        /// </summary>
        /// <param name="definitionLevel">Escalation level from policy.</param>
        /// <param name="approvers">Current list of approvers.</param>
        /// <param name="now">The current time.</param>
        public static void CreateFirstApprovalLevel(this ApprovalTask task, EscalationLevelDefinition definitionLevel, ObjectInformationList approvers, DateTime now)
        {
            // Unlike CreateApprovalLevel, this leaves the escalation date, cause, initiator and
            // reason unset, and GetLastActionInfo and GetLastEscalationCause then report those
            // unset values for this level.
            EscalationLevel level = new EscalationLevel(definitionLevel.Level);
            level.AllowEscalationOnDemand = definitionLevel.AllowEscalationOnDemand;
            level.AllowReassignment = definitionLevel.AllowReassignment;
            level.Approvers.AddRange(approvers);
            level.ScheduledExpirationAction = definitionLevel.ScheduledExpirationAction;

            // ScheduledExpirationPeriod is a tick count, since GetExpirationDate adds it with
            // AddTicks. A zero or negative period leaves ScheduledExpirationTime at its default.
            if (definitionLevel.ScheduledExpirationPeriod > 0)
            {
                level.ScheduledExpirationTime = GetExpirationDate(now, definitionLevel.ScheduledExpirationPeriod, 
                                                                    definitionLevel.ExpirationPeriodIncludesWeekDaysOnly);
            }

            task.AddEscalationLevel(level);
        }

        /// <summary>
        /// Creates a new Escalation Level from the policy escalation level data.
        /// </summary>
        /// <param name="task">Approval Task to which to add a new escalation level.</param>
        /// <param name="definitionLevel">Escalation level from policy.</param>
        /// <param name="approvers">Current list of approvers.</param>
        /// <param name="now">The current time.</param>
        /// <param name="escalationInitiator">Who initiated the escalation.</param>
        /// <param name="escalationReason">Reason for escalation, if any.</param>
        /// <param name="escalationCause">Cause of escalation (delegated, timeout, on-demand, et cetera).</param>
        public static void CreateApprovalLevel(this ApprovalTask task, EscalationLevelDefinition definitionLevel, ObjectInformationList approvers, DateTime now, InitiatorInformation escalationInitiator, string escalationReason, string escalationCause)
        {
            EscalationLevel level = new EscalationLevel(definitionLevel.Level);
            level.AllowEscalationOnDemand = definitionLevel.AllowEscalationOnDemand;
            level.AllowReassignment = definitionLevel.AllowReassignment;
            level.Approvers.AddRange(approvers);
            level.ScheduledExpirationAction = definitionLevel.ScheduledExpirationAction;

            if (definitionLevel.ScheduledExpirationPeriod > 0)
            {
                level.ScheduledExpirationTime = GetExpirationDate(now, definitionLevel.ScheduledExpirationPeriod, definitionLevel.ExpirationPeriodIncludesWeekDaysOnly);
            }


            // The same now that seeds the expiration is recorded as the escalation time, so both
            // come from one clock reading.
            level.EscalationDateTime = now;
            level.EscalationCause = escalationCause;
            level.EscalationInitiator = escalationInitiator;
            level.EscalationReason = escalationReason;

            task.AddEscalationLevel(level);
        }


        /// <summary>
        /// Adds reassignment data to the current escalation level in the approval task
        /// </summary>
        /// <param name="addedApprovers">Additional Approvers that were added to this escalation level as part of reassignment. Note that this CANNOT be null</param>
        /// <param name="initiator">User initiated this reassignment</param>
        /// <param name="reason">reason for reassignment</param>
        /// <param name="dateTime">UTC timestamp when reassignment happened</param>
        public static void AddReassignmentData(this ApprovalTask task, ObjectInformationList addedApprovers, InitiatorInformation initiator,
                                          string reason, DateTime dateTime)   
        {
            ReassignmentData reassignmentData = new ReassignmentData();

            // addedApprovers is dereferenced first, so a null list throws here, before the current
            // level is looked up.
            reassignmentData.AddedApprovers.AddRange(addedApprovers.ToArray());
            reassignmentData.ReassignmentInitiator = initiator;
            reassignmentData.ReassignmentReason = reason;
            reassignmentData.DateTime = dateTime;

            // The record goes onto the current level, so the task must already have a level at
            // EscalationLevelNumber; otherwise InvalidOperationException is thrown and the task is
            // left unchanged.
            EscalationLevel level = task.GetCurrentLevel();
            if (level == null)
                throw new InvalidOperationException("EscalationLevel");

            // Appending keeps call order, which GetLastActionInfo, GetLastReassignmentInitiator
            // and GetLastAddedApprovers rely on when they read the final entry.
            level.Reassignment.Add(reassignmentData);
        }

        /// <summary>
        /// Returns the current escalation level or null if none exists.
        /// </summary>
        public static EscalationLevel GetCurrentLevel(this ApprovalTask task)
        {
            // The current level is whichever one matches task.EscalationLevelNumber, and each
            // current-level accessor in this class reads through this lookup.
            return task.GetEscalationLevel(task.EscalationLevelNumber);
        }

        public static InitiatorInformation GetLastEscalationInitiator(this ApprovalTask task)
        {
            EscalationLevel level = task.GetCurrentLevel();
            if (level == null)
                return null;

            return level.EscalationInitiator;
        }

        /// <summary>
        /// With no current level this returns ApprovalEscalationCause.None rather than null, unlike
        /// the sibling accessors.
        /// </summary>
        public static string GetLastEscalationCause(this ApprovalTask task)
        {
            EscalationLevel level = task.GetCurrentLevel();
            if (level == null)
                return ApprovalEscalationCause.None;

            return level.EscalationCause;
        }

        /// <summary>
        /// Null is returned both when there is no current level and when the current level has no
        /// reassignments, so the two cases look the same to callers.
        /// </summary>
        public static InitiatorInformation GetLastReassignmentInitiator(this ApprovalTask task)
        {
            EscalationLevel level = task.GetCurrentLevel();
            if (level == null)
                return null;

            int reAssignmentCounter = level.Reassignment.Count;
            if (reAssignmentCounter == 0)
                return null;

            return level.Reassignment[reAssignmentCounter - 1].ReassignmentInitiator;
        }

        public static string GetLastScheduledExpirationAction(this ApprovalTask task)
        {
            EscalationLevel level = task.GetCurrentLevel();
            if (level == null)
                return null;

            return level.ScheduledExpirationAction;
        }

        /// <summary>
        /// Same null rules as GetLastReassignmentInitiator; the list returned is the one stored in
        /// the reassignment record.
        /// </summary>
        public static ObjectInformationList GetLastAddedApprovers(this ApprovalTask task)
        {
            EscalationLevel level = task.GetCurrentLevel();
            if (level == null)
                return null;

            int reAssignmentCounter = level.Reassignment.Count;
            if (reAssignmentCounter == 0)
                return null;

            return level.Reassignment[reAssignmentCounter - 1].AddedApprovers;
        }

        /// <summary>
        /// Adds expirationPeriod ticks to now; when includesWeekDaysOnly is set, Saturdays and
        /// Sundays are skipped so the period counts weekdays only. Example: Thursday 10:00 plus 3
        /// days lands on Sunday 10:00 with no full five-day block, so the weekend shift gives
        /// Tuesday 10:00.
        /// </summary>
        private static DateTime GetExpirationDate(DateTime now, long expirationPeriod, bool includesWeekDaysOnly)
        {
            if (!includesWeekDaysOnly)
                return now.AddTicks(expirationPeriod);

            DateTime movedExpirationTime = now;

            // A weekend start moves to the following Monday: Saturday goes forward 2 days and
            // Sunday 1. After the Saturday step the day is Monday, so the Sunday test cannot also
            // fire. Example: Saturday 15:00 with a 1-day period becomes Monday 00:00 and ends
            // Tuesday 00:00.
            if (movedExpirationTime.DayOfWeek == DayOfWeek.Saturday || movedExpirationTime.DayOfWeek == DayOfWeek.Sunday)
            {
                if (movedExpirationTime.DayOfWeek == DayOfWeek.Saturday)
                    movedExpirationTime = movedExpirationTime.AddDays(2);
                if (movedExpirationTime.DayOfWeek == DayOfWeek.Sunday)
                    movedExpirationTime = movedExpirationTime.AddDays(1);

                // Strips hours, minutes, seconds and milliseconds so counting starts at Monday
                // midnight; ticks below one millisecond stay in place.
                movedExpirationTime = movedExpirationTime.AddHours(-1 * (double)movedExpirationTime.Hour);
                movedExpirationTime = movedExpirationTime.AddMinutes(-1 * (double)movedExpirationTime.Minute);
                movedExpirationTime = movedExpirationTime.AddSeconds(-1 * (double)movedExpirationTime.Second);
                movedExpirationTime = movedExpirationTime.AddMilliseconds(-1 * (double)movedExpirationTime.Millisecond);
            }

            // Captured before the period is added, so the later comparison can detect that the end
            // wrapped past a weekend into an earlier weekday.
            DayOfWeek startDayOfWeek = movedExpirationTime.DayOfWeek;
            movedExpirationTime = movedExpirationTime.AddTicks(expirationPeriod);

            TimeSpan periodTimeSpan = new TimeSpan(expirationPeriod);

            // Each whole five days of the period spans one weekend, so two extra days are added
            // per block, and a fraction of a day does not count toward a block. Example: Friday
            // 09:00 plus 7 days is the next Friday, one block adds 2 days to reach Sunday, and the
            // weekend shift below gives Tuesday 09:00.
            int numberOfWeeks = periodTimeSpan.Days / 5;
            movedExpirationTime = movedExpirationTime.AddDays(2 * numberOfWeeks);

            // When the leftover days cross a weekend, the end is moved 2 days later, keeping the
            // same time of day.
            if (movedExpirationTime.DayOfWeek == DayOfWeek.Saturday || movedExpirationTime.DayOfWeek == DayOfWeek.Sunday
                || movedExpirationTime.DayOfWeek < startDayOfWeek)
            {
                movedExpirationTime = movedExpirationTime.AddDays(2);
            }

            return movedExpirationTime;
        }

        #endregion
    }
}
