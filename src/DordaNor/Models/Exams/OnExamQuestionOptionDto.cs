using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;


namespace DordaNor.Models.Exams
{
    public class OnExamQuestionOptionDto : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// CallerMemberName fills in the calling member's name, so the call from the OptionSelected
        /// setter raises a change for "OptionSelected".
        /// </summary>
        private void NotifyPropertyChanged([CallerMemberName] String propertyName = "")
        {
            // The event is null until a handler subscribes, so raising it without this check would
            // throw.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Only OptionSelected raises change notifications; changes to these plain auto-properties
        /// go unreported.
        /// </summary>
        public Int64 OptionId { get; set; }
        public String OptionText { get; set; }
        private bool _OptionSelected;
        public bool OptionSelected
        {
            get
            {
                return _OptionSelected;
            }
            set
            {
                // Assigning the current value again is ignored and raises no event.
                if (value != _OptionSelected)
                {
                    _OptionSelected = value;
                    NotifyPropertyChanged();
                }
            }
        }
        public String AnswerText { get; set; }
        public int ShowingOrder { get; set; }
        public String MatchingText { get; set; }
        public int MatchingOrder { get; set; }
    }
}
