/*
 * Database entity for a user account with identity, name, password and position fields, and value
 * equality over most of them.
 */
using Midetia.Server.Database;
using System;

namespace Market2Service.Database.Market2.Contract.Users
{
    public class User : DatabaseEntity
    {
        public virtual string Guid { get; set; }

        public virtual string Login { get; set; }

        public virtual int? UserNumber { get; set; }

        public virtual string Name { get; set; }

        public virtual string Surname { get; set; }

        public virtual string Password { get; set; }

        public virtual int? JobPossition { get; set; }

        public virtual ulong LocalizationId { get; set; }

        public virtual ulong? UserGroup { get; set; }

        public virtual UserActivityStatus? ActivityStatus { get; set; }

        /// <summary>
        /// Returns false for null or any object that is not a User, true for the same instance, and
        /// otherwise compares fields.
        /// </summary>
        public override bool Equals(object obj)
        {
            if(ReferenceEquals(null, obj))
                return false;
            if(ReferenceEquals(this, obj))
                return true;
            var other = obj as User;
            if(ReferenceEquals(null, other))
                return false;
            return Equals(other);
        }

        /// <summary>
        /// UserGroup and ActivityStatus are not compared, so two users differing only in those are
        /// equal; any field added here must also enter GetHashCode, or equal users could hash
        /// differently.
        /// </summary>
        private bool Equals(User other)
        {
            return string.Equals(this.Guid, other.Guid) && string.Equals(this.Login, other.Login) &&
                this.UserNumber == other.UserNumber &&
                string.Equals(this.Name, other.Name) && string.Equals(this.Surname, other.Surname) &&
                string.Equals(this.Password, other.Password) && Equals(this.JobPossition, other.JobPossition) &&
                this.LocalizationId == other.LocalizationId;
        }

        public override int GetHashCode()
        {
            // unchecked lets the multiply-and-xor wrap on overflow instead of throwing in a
            // checked build context.
            unchecked
            {
                // A null string or empty nullable contributes 0; e.g. with Guid and Login both
                // null, hashCode is still 0 when UserNumber is folded in.
                var hashCode = this.Guid != null ? this.Guid.GetHashCode() : 0;
                hashCode = (hashCode * 397) ^ (this.Login != null ? this.Login.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (this.UserNumber.HasValue ? this.UserNumber.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (this.Name != null ? this.Name.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (this.Surname != null ? this.Surname.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (this.Password != null ? this.Password.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^
                    (this.JobPossition.HasValue ? this.JobPossition.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ this.LocalizationId.GetHashCode();
                return hashCode;
            }
        }
    }
}
