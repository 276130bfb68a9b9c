/*
 * Extends the shared Respons model with response template settings and an enabled flag, built by
 * copying each field of a given Respons.
 */
using CoreAngular.Models;
using System.Collections.Generic;

namespace CoreLogic.Models.Data
{
    public class MobileResponse : CoreAngular.Models.Respons
    {
        public List<ResponseTemplateSetting> ResponseTemplateSettings { get; set; }
        public bool Enabled { get; set; }

        /// <summary>
        /// ParticipantResponses, Question and ResponseTemplate copy references, so the new object
        /// shares them with the source; ResponseTemplateSettings stays null.
        /// </summary>
        public MobileResponse(CoreAngular.Models.Respons q)
        {
            Id = q.Id;
            QuestionId = q.QuestionId;
            OrderPriority = q.OrderPriority;
            Text = q.Text;
            Value = q.Value;
            IsAnswer = q.IsAnswer;
            SkipTo = q.SkipTo;
            IfResponseValue = q.IfResponseValue;
            IfSelectionIs = q.IfSelectionIs;
            ModifiedDate = q.ModifiedDate;
            ResponseTemplateId = q.ResponseTemplateId;
            Archived = q.Archived;
            ParticipantResponses = q.ParticipantResponses;
            Question = q.Question;
            ResponseTemplate = q.ResponseTemplate;
            Enabled = true;
        }

    }
}
