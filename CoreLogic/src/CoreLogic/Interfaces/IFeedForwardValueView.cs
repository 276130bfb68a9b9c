/*
 * A view implements this to hand back a string value paired with its QuestionTypeEnum.
 */
using COREShared.CoreValue;
using System;

namespace CoreLogic.Interfaces
{
    public interface IFeedForwardValueView
    {
        Tuple<QuestionTypeEnum, string> FeedForwardValue();
    }
}
