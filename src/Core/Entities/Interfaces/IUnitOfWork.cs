namespace Core.Entities.Interfaces
{
    using System;
    using System.Data;

    /// <summary>
    /// One database session: its open connection and at most one transaction at a time.
    /// </summary>
    public interface IUnitOfWork
    {
        Guid Id { get; }
        IDbConnection Connection { get; }
        IDbTransaction Transaction { get; }
        void Begin();
        void Commit();
        void Rollback();
    }
}
