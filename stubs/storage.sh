#!/usr/bin/env bash
# Starts local stand-ins for the storage providers that can't be reached here:
#   - Azure Blob Storage: azurite-blob on 127.0.0.1:${AZURITE_BLOB_PORT:-10000}
#   - Amazon S3:          s3rver       on 127.0.0.1:${S3RVER_PORT:-4569} (keys S3RVER / S3RVER)
# (Google Cloud Storage is stood in for in-process by stubs/GcsStandIn.)
#
# Sourced (e.g. by .ci/run):   source stubs/storage.sh
#   starts both in the background, exports the variables below and adds an EXIT trap that
#   stops them and removes their data folder. Returns non-zero if either doesn't come up.
# Run by a person:             bash stubs/storage.sh
#   the same, then prints the exports and keeps the servers up until Ctrl-C.
#
# Exports:
#   AWS_ENDPOINT_URL_S3               http://127.0.0.1:PORT  (picked up by AWSSDK.S3 itself)
#   STORAGE_STUBS_DIR                 the temporary data folder (removed on exit)

_storage_stubs_main() {
    local here
    here="$(cd "$(dirname "${BASH_SOURCE[0]}")" && pwd)" || return 1
    local blob_port="${AZURITE_BLOB_PORT:-10000}"
    local s3_port="${S3RVER_PORT:-4569}"

    command -v npm >/dev/null || { echo "storage.sh: npm is not installed" >&2; return 1; }

    local port
    for port in "$blob_port" "$s3_port"; do
        if (exec 3<>"/dev/tcp/127.0.0.1/$port") 2>/dev/null; then
            echo "storage.sh: port $port on 127.0.0.1 is already in use; set AZURITE_BLOB_PORT / S3RVER_PORT to free ports" >&2
            return 1
        fi
    done

    echo "storage.sh: installing azurite and s3rver (npm ci)"
    if ! (cd "$here" && npm ci --no-audit --no-fund --loglevel=error >/dev/null); then
        echo "storage.sh: npm ci failed in $here" >&2
        return 1
    fi

    STORAGE_STUBS_DIR="$(mktemp -d "${TMPDIR:-/tmp}/storage-stubs.XXXXXX")" || return 1
    export STORAGE_STUBS_DIR
    mkdir -p "$STORAGE_STUBS_DIR/azurite" "$STORAGE_STUBS_DIR/s3rver"

    # The EXIT trap goes in first so a failed start still cleans up. Any EXIT trap the
    # caller already has is kept and runs after ours.
    _STORAGE_STUBS_PIDS=""
    local previous
    previous="$(trap -p EXIT | sed -e "s/^trap -- '//" -e "s/' EXIT\$//" -e "s/'\\\\''/'/g")"
    # shellcheck disable=SC2064
    trap "_storage_stubs_stop${previous:+; $previous}" EXIT

    # --skipApiVersionCheck: Azure.Storage.Blobs 12.30.1 sends x-ms-version 2026-10-06, which
    # azurite 3.35 (the last release that runs on Node 20) refuses without it.
    "$here/node_modules/.bin/azurite-blob" \
        --blobHost 127.0.0.1 --blobPort "$blob_port" \
        --location "$STORAGE_STUBS_DIR/azurite" \
        --silent --skipApiVersionCheck --disableTelemetry \
        >"$STORAGE_STUBS_DIR/azurite.log" 2>&1 </dev/null &
    local azurite_pid=$!
    _STORAGE_STUBS_PIDS="$azurite_pid"

    "$here/node_modules/.bin/s3rver" \
        --address 127.0.0.1 --port "$s3_port" \
        --directory "$STORAGE_STUBS_DIR/s3rver" --silent \
        >"$STORAGE_STUBS_DIR/s3rver.log" 2>&1 </dev/null &
    local s3rver_pid=$!
    _STORAGE_STUBS_PIDS="$_STORAGE_STUBS_PIDS $s3rver_pid"

    _storage_stubs_wait azurite-blob "$azurite_pid" "http://127.0.0.1:$blob_port/devstoreaccount1?comp=list" \
        "$STORAGE_STUBS_DIR/azurite.log" || return 1
    _storage_stubs_wait s3rver "$s3rver_pid" "http://127.0.0.1:$s3_port/" \
        "$STORAGE_STUBS_DIR/s3rver.log" || return 1

    export AWS_ENDPOINT_URL_S3="http://127.0.0.1:$s3_port"
    echo "storage.sh: azurite-blob on 127.0.0.1:$blob_port, s3rver on 127.0.0.1:$s3_port"
}

# Waits (at most 60 s) until URL gives any HTTP answer; fails at once if the server exits.
_storage_stubs_wait() {
    local name="$1" pid="$2" url="$3" log="$4" i
    for ((i = 0; i < 120; i++)); do
        if curl -s -o /dev/null --max-time 2 "$url"; then
            return 0
        fi
        if ! kill -0 "$pid" 2>/dev/null; then
            echo "storage.sh: $name exited before answering on $url; its log:" >&2
            tail -n 30 "$log" >&2
            return 1
        fi
        sleep 0.5
    done
    echo "storage.sh: $name did not answer on $url within 60 s; its log:" >&2
    tail -n 30 "$log" >&2
    return 1
}

# Runs from the EXIT trap, maybe under the caller's `set -e`: nothing in it may fail.
_storage_stubs_stop() {
    local pid
    for pid in ${_STORAGE_STUBS_PIDS:-}; do
        kill "$pid" 2>/dev/null || true
    done
    for pid in ${_STORAGE_STUBS_PIDS:-}; do
        wait "$pid" 2>/dev/null || true
    done
    _STORAGE_STUBS_PIDS=""
    if [ -n "${STORAGE_STUBS_DIR:-}" ] && [ -d "$STORAGE_STUBS_DIR" ]; then
        rm -rf "$STORAGE_STUBS_DIR" || true
    fi
}

if [ "${BASH_SOURCE[0]}" != "$0" ]; then
    # Sourced: leave the servers running for the caller.
    _storage_stubs_main
else
    set -u
    _storage_stubs_main || exit 1
    echo "export AWS_ENDPOINT_URL_S3='$AWS_ENDPOINT_URL_S3'"
    echo "storage.sh: press Ctrl-C to stop"
    trap 'exit 0' INT TERM
    wait
fi
