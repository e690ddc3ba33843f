/*
 * Defines the program entry point; Main ignores its arguments and returns immediately.
 */
using System.Data.Entity.Core.Objects;
using System.Data.Entity.Validation;
using Store.BusinessLogic.Model;
using Store.BusinessLogic.Managers;

namespace Store.BusinessLogic
{
    class Program
    {
        static void Main(string[] args)
        {
        }
    }
}
