/*
 * Holds an assessment's start time, scheduled event alt id, the participant responses collected so
 * far and an integer Position, all freely settable.
 */
using CoreAngular.Models;
using CoreLogic.ViewModels;
using COREShared.CoreValue;
using System;
using System.Collections.Generic;

namespace CoreLogic.Helpers
{
    public class AssessmentCache
    {
        public DateTime StartTime { get; set; }
        public string scheduledEventAltId { get; set; }
        public List<ParticipantRespons> ParticipantResponses { get; set; }
        public int Position { get; set; }
    }
}
