/*
 * Pairs a text label with a Type; both are settable.
 */
namespace CoreLogic
{
    using System;

    public class MyPage
    {
        public string Text { get; set; }

        public Type Page { get; set; }
    }
}
