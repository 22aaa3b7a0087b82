using System;

namespace SevenZip {

    /// <summary>
    /// Int64 lets sizes pass 4 GB; check for -1 before doing arithmetic on either size.
    /// </summary>
    public interface ICodeProgress {
        /// <summary>
        /// Callback progress.
        /// </summary>
        /// <param name="inSize">
        /// Input size. -1 if unknown.
        /// </param>
        /// <param name="outSize">
        /// Output size. -1 if unknown.
        /// </param>
        void SetProgress(Int64 inSize, Int64 outSize);
    } ;

    public interface ISetCoderProperties {
        void SetCoderProperties(CoderPropID[] propIDs, object[] properties);
    };

    public interface ISetDecoderProperties {
        void SetDecoderProperties(byte[] properties);
    }

    public interface IWriteCoderProperties {
        void WriteCoderProperties(System.IO.Stream outStream);
    }
};
