/*
 * Contract for a modal step bound to a NewParticipantViewModel: it initializes, moves next or
 * previous, and validates asynchronously with a bool result.
 */
using CoreLogic.Models;
using CoreLogic.ViewModels;
using CoreAngular.Models;
using System.Threading.Tasks;

namespace CoreLogic.Interfaces
{
    public interface ModalContent
    {
        string Title { get; set; }
        NewParticipantViewModel VM { get; set; }

        void Init();
        void Next();
        void Previous();

        Task<bool> Validate();
    }
}
