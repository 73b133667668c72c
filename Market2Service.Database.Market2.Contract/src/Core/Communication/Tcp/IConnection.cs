/*
 * Disposable connection contract: call Init, then read and write through GetStream.
 */
using System;
using System.IO;

namespace Market2Service.Database.Market2.Contract.Core.Communication.Tcp
{
    public interface IConnection : IDisposable
    {
        void Init();

        Stream GetStream();
    }
}
