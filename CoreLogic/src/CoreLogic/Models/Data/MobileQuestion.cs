/*
 * Extends the shared Question model with state the mobile app keeps while the question is asked:
 * skip, assignment and enabled flags, an input type, template settings per question and per
 * response, and the question's responses. Async hooks can be attached to run when the question
 * starts and when it completes.
 */
using CoreAngular.Models;
using CoreLogic.ViewModels;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace CoreLogic.Models.Data
{
    /// <summary>
    /// Adds mobile state to a Question.
    /// </summary>
    public class MobileQuestion : CoreAngular.Models.Question
    {
        public Boolean wasSkipped { get; set; }
        public Boolean Assigned { get; set; }
        public delegate Task QuestionTask();
        /// <summary>
        /// Both hooks are plain delegate fields that start null and are set from outside this
        /// class.
        /// </summary>
        public QuestionTask OnStartUp;
        public QuestionTask OnComplete;
        public QuestionInputTypeEnum QuestionInputType { get; set; }
        /// <summary>
        /// MemberwiseClone makes a shallow copy whose run-time type is still MobileQuestion, cast
        /// to Question; any lists it refers to are shared with this object.
        /// </summary>
        public Question GetQuestionBase {
            get {
                return (Question)base.MemberwiseClone();
            }
        }
        /// <summary>
        /// Starts empty; nothing in this class fills it.
        /// </summary>
        public string OriginalQuestionText = string.Empty;
        public bool Enabled { get; set; }
        public List<QuestionTemplateSetting> QuestionSettings { get; set; }
        public Dictionary<int, List<ResponseTemplateSetting>> ResponseSettings { get; set; }
        public List<MobileResponse> MobileResponses { get; set; }

        /// <summary>
        /// New questions start unassigned and enabled, with every added list null.
        /// </summary>
        public MobileQuestion()
        {
            Assigned = false;
            Enabled = true;
        }

        /// <summary>
        /// Copies only scalar fields. The added lists and dictionaries start out null, and Enabled
        /// is reset to true.
        /// </summary>
        public MobileQuestion(CoreAngular.Models.Question q)
        {
            Id = q.Id;
            Text = q.Text;
            Description = q.Description;
            QuestionTypeId = q.QuestionTypeId;
            Required = q.Required;
            AssessmentId = q.AssessmentId;
            OrderPriority = q.OrderPriority;
            ModifiedDate = q.ModifiedDate;
            RedcapFieldName = q.RedcapFieldName;
            QuestionInputTypeId = q.QuestionInputTypeId;
            BranchingLogic = q.BranchingLogic;
            QuestionTemplateId = q.QuestionTemplateId;
            Archived = q.Archived;
            Assigned = false;
            Enabled = true;
        }

        /// <summary>
        /// The values are fixed numbers, and unspecified is 0, so a new question's
        /// QuestionInputType is unspecified until it is set.
        /// </summary>
        public enum QuestionInputTypeEnum { 
            unspecified = 0, 
            text = 1, 
            integer = 2,
            number = 3
        }

    }
}
