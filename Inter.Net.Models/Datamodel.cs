using System;

namespace Inter.Net.Models
{
    /// <summary>
    /// The base class of the models in the db folder; the generated repositories
    /// find rows by its Id and call BeforeUpdate before every insert and update.
    /// </summary>
    public abstract class Datamodel
    {
        public string Id { get; set; }

        /// <summary>
        /// A new GUID string is assigned only when Id is null or empty, so an existing Id survives
        /// updates. Overrides should call the base method to keep this.
        /// </summary>
        public virtual void BeforeUpdate()
        {
            if (string.IsNullOrEmpty(Id))
            {
                Id = Guid.NewGuid().ToString();
            }
        }
    }
}
