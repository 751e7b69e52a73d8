using System.Collections.Generic;

namespace DORLATIX.Devices.Configs
{
    /// <summary>
    /// A section that the device stores as one block of bytes: it reads itself from and writes
    /// itself to that block.
    /// </summary>
    public abstract class BinaryConfiguration : Configuration
    {
        /// <summary>Names of the values the editor shows but does not let the user change.</summary>
        protected List<string> ReadOnlyProperties { get; } = new List<string>();

        /// <summary>Names of the values kept out of the editor.</summary>
        protected List<string> HiddenProperties { get; } = new List<string>();

        public abstract void DeserializeBinary(byte[] data);

        public abstract byte[] SerializeBinary();

        /// <summary>Sets the factory values (e.g. the block's size).</summary>
        public virtual void Default()
        {
        }

        /// <summary>Two binary sections are equal when they write the same bytes.</summary>
        public override int CompareTo(IConfiguration other)
        {
            if (!(other is BinaryConfiguration binary) || other.GetType() != GetType())
                return 1;
            byte[] mine = SerializeBinary(), theirs = binary.SerializeBinary();
            for (int i = 0; i < mine.Length && i < theirs.Length; i++)
            {
                if (mine[i] != theirs[i])
                    return mine[i].CompareTo(theirs[i]);
            }
            return mine.Length.CompareTo(theirs.Length);
        }

        /// <summary>The text cut or padded with NULs to exactly length characters.</summary>
        protected string GetStringBuffer(string text, int length)
        {
            text = text ?? string.Empty;
            return text.Length >= length ? text.Substring(0, length) : text.PadRight(length, '\0');
        }
    }
}
