/*
 * Training category with id, code, name, description, optional parent, validity window and flags.
 */
using System;

namespace DordaNor.Models.Dto.TrainingDto
{
    public class TrainingCategoryDto
    {
        public virtual long Id { get; set; }
        public virtual Guid Code { get; set; }
        public string Name { get; set; }

        public string Description { get; set; }

        public Nullable<long> ParentId { get; set; }

        public virtual DateTime ValidFrom { get; set; }
        /// <summary>
        /// Nullable end; IsActive and IsValid are stored flags, not computed from ValidFrom and
        /// ValidTo here.
        /// </summary>
        public virtual DateTime? ValidTo { get; set; }
        public virtual bool IsActive { get; set; }

        public virtual String CategoryLevel_Name { get; set; }
        public virtual bool IsValid { get; set; }
    }
}
