/*
 * Identity outcome: a success flag and a list of errors.
 */
using System.Collections.Generic;

namespace DordaNor.Models.EnvUsers
{
    public class IdentityResult
    {       
        public bool Succeeded { get; set; }
        public List<IdentityError> Errors { get; set; }
    }
}
