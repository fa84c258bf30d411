/*
 * Wraps a service call's outcome: status, typed result and message.
 */
using RenneZo.Models;

namespace RenneZo.Mobile
{
    public class ServiceResult<T>
    {
        public ServiceStatus Status { get; set; }

        public T Result { get; set; }

        public string Message { get; set; }
    }
}
